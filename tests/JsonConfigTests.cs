/*
 * Checks that JsonConfig keeps its built-in defaults for keys absent from its file.
 */
using Xunit;

public class JsonConfigTests
{
    [Fact]
    public void KeysMissingFromTheFileKeepTheirDefaults()
    {
        JsonConfig config = JsonConfig.Instance;
        Assert.Equal(1.2f, config.StartScale);
        Assert.Equal(1f, config.StartAlpha);
        Assert.Equal(-0.1f, config.ZOffset);
    }
}
