namespace SpExec.Recorder.Types.UI
{
    public enum CustomButtonId
    {
        CustomButton1,
        CustomButton2,
        CustomButton3,
        CustomButton4
    }
}
