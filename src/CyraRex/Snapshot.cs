/*
 * A saved-game snapshot: its metadata plus the raw bytes, the same form that PGS.SaveSnapshot
 * takes.
 */
using UnityEngine;


namespace CyraRex
{
	public class Snapshot
	{
		public SnapshotMetadata Metadata;
		public byte[] Data;
	}
}
