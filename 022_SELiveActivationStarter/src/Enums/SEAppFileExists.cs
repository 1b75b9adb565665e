namespace  SELive.ActivationStarter.Enums
{
// These states represent whether or not a file for an application exists.
  public enum SEAppFileExists
  {    
    Exists,
    NotExists
  }

}
