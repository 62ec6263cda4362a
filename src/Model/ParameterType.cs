using System;
using System.Collections.Generic;

namespace calravia.common.GeneralParameters.Model
{
    /// <summary>
    /// Type of the parameter
    /// </summary>
    internal enum ParameterType : int
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Int
        /// </summary>
        Int,
        /// <summary>
        /// Float
        /// </summary>
        Float,
        /// <summary>
        /// String
        /// </summary>
        String,
        /// <summary>
        /// Date
        /// </summary>
        Date,
        /// <summary>
        /// Time
        /// </summary>
        Time,
        /// <summary>
        /// Date Time
        /// </summary>
        DateTime,
        /// <summary>
        /// List
        /// </summary>
        List,
        /// <summary>
        /// Tag List
        /// </summary>
        TagList,
        /// <summary>
        /// Numeric List
        /// </summary>
        NumericList,
        /// <summary>
        /// Ip
        /// </summary>
        Ip,
        /// <summary>
        /// Password Open
        /// </summary>
        PwdOpen,
        /// <summary>
        /// Plugin
        /// </summary>
        Plugin,
        /// <summary>
        /// Numeric Range
        /// </summary>
        NumericRange,
        /// <summary>
        /// Alpha Range
        /// </summary>
        AlphaRange,
    }
}
