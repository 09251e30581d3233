/*
 * A garage item that reports its type as "tire" and names a folder.
 */
using System;

[Serializable]
public class CarTire : GarageItem {
	public string folder;
	public override string type{
		get{ return "tire"; }
	}
}
