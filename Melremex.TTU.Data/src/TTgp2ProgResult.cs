namespace Melremex.TTU.Data
{
    #region Namespaces


    #endregion

    /// <summary>
    /// Enumeration indicates the Results of Fixed Provider execution
    /// </summary>
    public enum TTgp2ProgResult
    {
        /// <summary>
        /// No_Exception
        /// </summary>
        No_Exception = 0,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Execution_halted_normally,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Breakpoint_encountered,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Stack_Overflow,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Stack_Underflow,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Divide_by_zero,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Illegal_op_code,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Illegal_register,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Illegal_operand,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Illegal_addressing_mode,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Invalid_memory_reference,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Invalid_system_call_specified,

        /// <summary>
        /// Result of Execution
        /// </summary>
        Invalid_flag_specified,
    }
}
