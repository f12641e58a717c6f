namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Flag to indicate if the Step should be executed independently 
    /// on the sequence state.
    /// </summary>
    public enum ExecuteCondition
    {
        None,               //default, no influence to the sequence state
        SequenceSuccessful, //if the sequence contains conditional steps, the step will be skipped if sequence state is not success
        SequenceFailed,     //if the sequence contains conditional steps, the step will be skipped if sequence state is success or canceled
        /// <summary>
        /// Runs whatever the sequence state is, including after failure or cancellation; used for
        /// cleanup such as closing the connection.
        /// </summary>
        Always             
    }
}
