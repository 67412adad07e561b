using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void StartGoesFromTitleToLobbyAndKeepsTheProfile()
    {
        string folder;
        using (var s = new Session())
        {
            folder = s.folder;
            var shown = s.Do("wait 1", "tap pressAnyKey", "wait 2");
            Assert.Contains("scene: StoreScene", shown);
            Player.instance.AcquireGem(Credit.Gem(7));
        }
        using (var s = new Session(folder))
        {
            s.Do("wait 1", "tap pressAnyKey", "wait 2");
            Assert.Equal(7, (int)Player.instance.gem);
        }
    }
}
