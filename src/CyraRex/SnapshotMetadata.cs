/*
 * Name, description and last-modified time of a snapshot; the timestamp is kept as a string, not a
 * number.
 */
using UnityEngine;


namespace CyraRex
{
	public class SnapshotMetadata
	{
		public string LastModifiedTimestamp;
		public string Description;
		public string Name;
	}
}
