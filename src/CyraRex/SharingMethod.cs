/*
 * Its only sharing method, EMAIL, is also its default value.
 */
namespace CyraRex
{
	public enum SharingMethod
	{
		EMAIL
	}
}
