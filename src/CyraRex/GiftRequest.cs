/*
 * A CyraRex class marked Serializable that declares no fields at all.
 */
using System;

namespace CyraRex
{
	[Serializable]
	public class GiftRequest
	{
	}
}
