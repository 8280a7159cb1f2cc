namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Controller-specific data that comes with a procedure call besides its arguments (e.g. a call
    /// option written after the argument list). The library only hands it from the call instruction
    /// (ExtractFunctionCallParameters) to the called procedure (COlpUtilRobotModuleProcedure.GetBody);
    /// robot packages implement it and read it.
    /// \endif
    public interface IOlpUtilRobotModuleProcedureAdditionalCallInfo
    {
    }
}
