namespace BradaLin
{
    /// <summary>
    /// A device frame that CCommandManager built; bSendToAllDevice sends it to every device
    /// instead of the checked ones.
    /// </summary>
    public delegate void RunCommandEventDelegate(byte[] byCommand, bool bSendToAllDevice);

    /// <summary>
    /// An action that the form itself carries out, such as "/?" with its text or "/dump" with its
    /// switches; for "/dump" the answer says whether the device is asked for its records.
    /// </summary>
    public delegate bool InternalCommandEventDelegate(string sInternalCommand, string sText);
}
