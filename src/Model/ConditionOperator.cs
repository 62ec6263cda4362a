namespace calravia.common.GeneralParameters.Model
{
    /// <summary>
    /// Constraint operator
    /// </summary>
    internal enum ConditionOperator : int
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Equal = =
        /// </summary>
        Equal = 1,
        /// <summary>
        /// Not Equal !=
        /// </summary>
        NotEqual = 2,
        /// <summary>
        /// Greater than >
        /// </summary>
        GreaterThan = 3,
        /// <summary>
        /// Less than <
        /// </summary>
        LessThan = 4,
        /// <summary>
        /// Greater equal than >=
        /// </summary>
        GreaterEqualThan = 5,
        /// <summary>
        /// Less equal than <=
        /// </summary>
        LessEqualThan = 6,
        /// <summary>
        /// In
        /// </summary>
        In = 7,
        /// <summary>
        /// Contains
        /// </summary>
        ContainsStr = 8,
        /// <summary>
        /// Start with
        /// </summary>
        StartWith = 9,
        /// <summary>
        /// End with
        /// </summary>
        EndWith = 10
    }
}
