/*
 * Enumerates input format kinds: decimal and non-decimal numbers, three date layouts, e-mail, IP
 * addresses and URLs.
 */
using System;

namespace calravia.common.GeneralParameters.Utility
{
    public enum ValidationTypes
    {
        PositiveDecimal,
        Decimal,
        PositiveNonDecimal,
        NonDecimal,
        DatesDDMMYYYY,
        DatesDDMMYY,
        DatesDD_MMM_YYYY,
        Email,
        IPAddress,
        URL,
    };
}
