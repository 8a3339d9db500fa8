// Stand-in for the Facebook SDK's IFacebookCallbackHandler (the SDK is not on this machine).
namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}
}
