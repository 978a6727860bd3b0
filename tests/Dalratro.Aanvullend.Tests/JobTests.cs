namespace Dalratro.Aanvullend.Tests;

public class JobTests : FormulierTestBase
{
    [Fact]
    public void LinkLogsInWithLabelStyleAndDossierData()
    {
        var cut = OpenLoggedIn("l=WP&g=geheim-wp&d=1001&u=ASR1001");

        Assert.Contains("<b>1001</b>", cut.Markup);
        Assert.Contains("J. de Vries", cut.Markup);
        Assert.Equal("branding/logo_wp.png", cut.Find("img").GetAttribute("src"));
        Assert.Contains("#2A519B", cut.Find("style").TextContent);
        Assert.Contains("bij a.s.r. had", cut.Markup);
        cut.WaitForAssertion(() => Assert.Equal("Persoonsgegevens", Stap(cut)));
    }
}
