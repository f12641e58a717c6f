namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>
    /// Protective device of a loop-impedance test. The names are stored as the "FuseType"
    /// parameter and read back with Enum.Parse; the numbers are the instruments' fuse codes
    /// (0 no fuse, then the European types, then the British ones, in the order of
    /// FuseDefinitions' sets).
    /// </summary>
    public enum FuseType
    {
        NO = 0,
        NV = 1,
        gG = 2,
        B = 3,
        C = 4,
        K = 5,
        D = 6,
        BS88 = 7,
        BS3036 = 8,
        BS1361 = 9,
        BS1362 = 10,
        B_ALPHATEK = 11,
        C_ALPHATEK = 12,
        D_ALPHATEK = 13
    }
}
