/*
 * Checks that a generated female citizen name splits at a space into a first name and a surname,
 * each from a fixed list.
 */
using Xunit;

// The config files read with WelralinUtils.DeserializeTextAsset.
public class ConfigTests : GameTest
{
    [Fact]
    public void CitizensAreNamedFromTheNamesFile()
    {
        string[] name = CitizenNameFactory.Instance.GetUniqueFemaleName().Split(' ');
        Assert.Contains(name[0], new[] { "Alice", "Betty", "Dana", "Edna", "Gwen" });
        Assert.Contains(name[1], new[] { "Smith", "Jones", "Brown", "Miller", "Wilson" });
    }
}
