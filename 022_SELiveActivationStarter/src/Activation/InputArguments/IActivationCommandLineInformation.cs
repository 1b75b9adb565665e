/*
 * Holds activation command-line values, each settable: ID text, role, subscription number and user
 * info.
 */
using SELive.ActivationStarter.Enums;

namespace SELive.ActivationStarter.Activation.InputArguments
{
	public interface IActivationCommandLineInformation
	{
		string ActivationIDString{get;set;}
		SERole SEAppRole { get; set;}
		int SubscriptionID{get;set;}
		string UserInfo{get;set;}
	}
}
