/// <summary>
/// Holds the total amount from a character sale, kept as the string the server sent.
/// </summary>
public class ApiSellCharResult 
{
    public string sell_sum = null;
}
