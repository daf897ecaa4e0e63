using Xunit;

public class Smoke
{
    [Fact]
    public void Builds() { Assert.Equal("hidden string|5", StringResources.Get(5)); }
}
