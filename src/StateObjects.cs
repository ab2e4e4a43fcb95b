namespace TalneLor
{
    public enum DatabaseConnectionState
    {
        Connected,
        Disconnected,
    }
    /// <summary>
    /// The changed states that key objects can engage
    /// </summary>
    public enum ObjectChangeState
    {
        Changed,
        Unchanged,
    };

    /// <summary>
    /// Distinguishes creating a new file from opening an existing one.
    /// </summary>
    public enum LoadingType
    {
        New,
        Existing,
    };

}
