namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Index into the daily, monthly and yearly finance lists and the finance window rows.
    /// </summary>
    public enum FinanceTransaction
    {
        IncomeShops,
        IncomeRents,
        IncomeMisc,
        DebitStaff,
        DebitTaxes,
        DebitMisc
    }
}
