using System.Collections.Generic;

/// <summary>
/// Starts New Game Plus: a fresh game that keeps the traits gained so far and the settlers who
/// came along on the rocket.
/// </summary>
public static class NewGamePlus
{
    public static void CreateNewGamePlus()
    {
        Game previousGame = Game.current;
        Game newGame = new Game();
        if (previousGame != null)
        {
            newGame.traits = new List<int>(previousGame.traits);
            newGame.charactersAssignedToRocket = previousGame.charactersAssignedToRocket;
            newGame.newGamePlus = previousGame.newGamePlus + 1;
        }
        else
        {
            newGame.newGamePlus = 1;
        }
        Game.current = newGame;
    }
}
