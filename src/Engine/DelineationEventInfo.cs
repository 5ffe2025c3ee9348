namespace LANNOLOR.MHydro.CatchmentDelineation.Engine
{
    /// <summary>Announces a step of the engine; a handler that sets cancelOperation stops the engine after it.</summary>
    public class DelineationEventInfo
    {
        public DelineationEventInfo(string progressBarMessage)
        {
            ProgressBar_Message = progressBarMessage;
        }

        public string ProgressBar_Message { get; private set; }
        public bool cancelOperation { get; set; }
    }
}
