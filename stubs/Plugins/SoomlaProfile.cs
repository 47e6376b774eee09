// Plain stand-in for Soomla Profile: src only names the namespace, so one empty type makes it exist.
namespace Soomla.Profile
{
	public static class SoomlaProfile {}
}
