/*
 * Serializable class with no fields, so its instances carry no data.
 */
using System;

[Serializable]
public class ExitApp
{
}
