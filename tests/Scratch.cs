using Xunit;
using Xunit.Abstractions;
public class Scratch
{
    readonly ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }
    void P(string s) { o.WriteLine(s + " " + Game.At + " " + Game.Player.state + " v" + Game.Player.velocity + " w" + Game.Player.windAreaInfluence); }
    [Fact]
    public void S()
    {
        Game.Level();
        Game.WalkTo(34);
        Game.Do("1 Jump", "8 Vertical=1", "60 Vertical=1", "2 Jump");
        P("off");
        for (int i = 0; i < 10; i++) { Game.Do("6"); P("fall"); }
        for (int i = 0; i < 10; i++) { Game.Do("6 Horizontal=1"); P("walk"); }
        Game.Level();
        Game.WalkTo(61);
        P("w");
        for (int i = 0; i < 10; i++) { Game.Do("3 Horizontal=1"); P("wind"); }
    }
}
