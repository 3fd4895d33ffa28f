// Tests of the pirate battleship battle in the game scene: the level choice starts a battle against a pirate ship of
// that level, and a heal needs battle points.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class BattleshipTests
{
    [Fact]
    public void LevelOneStartsABattleWhereTheShipsFireAndAHealNeedsBattlePoints()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BattleshipManager bm = BattleshipManager.instance;
        StartBattleButton[] buttons = Object.FindObjectsOfType<StartBattleButton>(true);
        buttons.Single(b => b.id == 0).GetComponent<Button>().onClick.Invoke();
        buttons.Where(b => b.id == 1).OrderBy(b => b.name).First().GetComponent<Button>().onClick.Invoke();
        Loop.RunFrames(2);
        Assert.True(bm.inBattle);
        Assert.Equal(1, bm.enemyBattleship.level);
        // A level 1 pirate: a level 1 hull halved.
        Assert.Equal(25, bm.enemyBattleship.maxHp);

        BattleShip player = bm.playerBattleship;
        player.stamina = 0;
        float hp = player.health;
        player.TryToHeal();
        Assert.Equal(hp, player.health);

        // Two level 1 cannons cost 30 each: a full bar of 100 fires both once.
        player.stamina = 100;
        player.TryToShootCannonballs();
        Assert.Equal(40, player.stamina);
        Assert.Equal(2, Object.FindObjectsOfType<Cannonball>().Count(c => c.isPlayer));
        Loop.RunFrames(30);
        Assert.True(bm.inBattle);
        TestScenes.AssertNoException();
    }
}
