/*
 * Checks AddAmount's button label: two spaces and the count, ">1k" above 1000, and the bare label
 * for 0.
 */
using _VL_LogView_.System.Logging.LogUI.Widgets.FilterUI;
using Xunit;

public class FilterUITests
{
    [Theory]
    [InlineData("Errors", 5, "Errors  5")]
    [InlineData("Errors", 1000, "Errors  1000")]
    [InlineData("Errors", 1001, "Errors  >1k")]
    [InlineData("Errors", 0, "Errors")]
    public void AddAmount_LabelsTheCount(string label, int amount, string expected)
    {
        _Operations_.AddAmount(label, amount, out var output);
        Assert.Equal(expected, output);
    }
}
