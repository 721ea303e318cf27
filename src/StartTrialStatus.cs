namespace UPSClient_PCL
{
    /// <summary>
    /// Outcome of StartTrial.
    /// </summary>
    public enum StartTrialStatus
    {
        Started,
        AlreadyStarted
    }
}
