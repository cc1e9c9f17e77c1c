/*
 * Exposes the SDK build identifier as a fixed, read-only string.
 */
namespace AudienceNetwork
{
	public static class SdkVersion
	{
		public static string Build
		{
			get
			{
				return "5.2.0";
			}
		}
	}
}
