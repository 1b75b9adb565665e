/*
 * Defines four application types and the two roles, dictation and transcription.
 */
namespace SELive.ActivationStarter.Enums
{
	public enum SEAppType
	{
	    Dictate, 
	    Transcribe,
	    ProDictate,
	    ProTranscribe
	}
	
	public enum SERole
    {
        Dictation,
    	Transcription
    }
}
