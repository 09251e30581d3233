/*
 * A garage item that reports its type as "decal" and names a folder.
 */
using System;

[Serializable]
public class CarDecal : GarageItem{
	public string folder;
	public override string type{
		get{ return "decal"; }
	}
}
