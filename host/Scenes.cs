/*
 * Builds each scene's objects in code when the frame loop loads a level. Build first creates the
 * scene's root object carrying its script, then the labels and buttons that script is handed or
 * finds by name. Object, Label and Button build on one another, and every new object joins
 * Player.Scene as it is made. Positions are local x and y, which the console screen uses both to
 * order rows and to decide what can be seen.
 */
using System;
using UnityEngine;

/// <summary>Builds each scene in code with just the objects that the scripts find or are handed.</summary>
public static class Scenes
{
    public static void Build(string level)
    {
        // The frame loop clears the scene before calling this, so a level with no case here leaves
        // the scene empty.
        switch (level)
        {
            case "Menu":
                Menu menu = new GameObject("Menu").AddComponent<Menu>();
                // Rows are 100 apart and the screen prints the top row first, so the menu reads
                // Start, Ranking, More games, GameCenter going down.
                Button("Start", 0, 200, menu.GameStart);
                Button("Ranking", 0, 100, menu.Ranking);
                Button("More games", 0, 0, menu.MoreGames);
                Button("GameCenter", 0, -100, menu.GameCenter);
                break;
            case "Game":
                Game game = new GameObject("Game").AddComponent<Game>();
                // The tests find the grid as the children of this object, which is placed 300 up.
                new GameObject("bg").transform.localPosition = new Vector3(0, 300, 0);
                // The template lives outside the scene; Instantiate clones it, child label
                // included, into the scene.
                game.cell = Prefab();
                // It has the same y as Pause and More games, so the three print on one row ordered
                // by x: -200, 50, 220.
                game.timeObj = Label("TimeLabel", "TIME: 0.000", -200, 550).gameObject;
                Button("Pause", 50, 550, game.OnPause);
                Button("More games", 220, 550, game.MoreGame);
                game.countdownGUI = Object("countdownGUI", 0, -200);
                game.contdown3 = Countdown("3", game.countdownGUI);
                game.contdown2 = Countdown("2", game.countdownGUI);
                game.contdown1 = Countdown("1", game.countdownGUI);
                // At y 2000 the panel is beyond the 640 half-height. Resume, at place 1800, and
                // Give up therefore fail Seen and cannot be tapped until the panel is moved.
                game.pauseGUI = Object("pauseGUI", 0, 2000);
                Button("Resume", 0, -200, game.OnResume, game.pauseGUI.transform);
                Button("Give up", 0, -280, game.OnGivup, game.pauseGUI.transform);
                for (int digit = 0; digit <= 9; digit++)
                {
                    // The digits sit in two rows of five. Digit 7 gets x = -200 + 2·100 = 0 and y
                    // = -400 - 1·100 = -500. The tag lets FindGameObjectsWithTag return all ten.
                    Button(digit.ToString(), -200 + digit % 5 * 100, -400 - digit / 5 * 100, game.OnClick).tag = "answer";
                }
                break;
            case "GameOver":
                GameOver gameOver = new GameObject("GameOver").AddComponent<GameOver>();
                Label("TimeLabel", "TIME: 0.000", 0, 200);
                Button("Retry", -150, 0, gameOver.Retry);
                Button("Home", 150, 0, gameOver.Home);
                Button("More games", 0, -100, gameOver.MoreGame);
                break;
            case "Ranking":
                Ranking ranking = new GameObject("Ranking").AddComponent<Ranking>();
                for (int i = 1; i <= Ranking.MAX_RANKING_COUNT; i++)
                {
                    // Slot i sits at 400 - 80i, so slot 1 is at 320 and each later slot is 80
                    // lower.
                    Label("RankLabel" + i, "---", 0, 400 - i * 80);
                }
                Button("Retry", -150, -200, ranking.Retry);
                Button("Home", 150, -200, ranking.Home);
                break;
        }
    }

    static GameObject Object(string name, float x, float y, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        // The position is local, because Place adds the parents' positions; a child at 0, 0 sits
        // exactly on its parent.
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static UILabel Label(string name, string text, float x, float y, Transform parent = null)
    {
        UILabel label = Object(name, x, y, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>A button showing its name on a child label.</summary>
    static GameObject Button(string name, float x, float y, Action onClick, Transform parent = null)
    {
        GameObject button = Object(name, x, y, parent);
        button.AddComponent<UIButton>().onClick = onClick;
        // The child label at 0, 0 shares the button's place, so its name prints where the button
        // is. Taps still find the button by the button object's own name.
        Label("Label", name, 0, 0, button.transform);
        return button;
    }

    static GameObject Countdown(string digit, GameObject panel)
    {
        GameObject label = Label("contdown" + digit, digit, 0, 0, panel.transform).gameObject;
        // A zero x and y scale makes Seen hide the digit until something scales it up; z stays 1.
        label.transform.localScale = new Vector3(0, 0, 1);
        return label;
    }

    /// <summary>The grid cell, kept out of the scene: a 40 by 40 sprite and a child label.</summary>
    static GameObject Prefab()
    {
        GameObject cell = Object("cell", 0, 0);
        UISprite sprite = cell.AddComponent<UISprite>();
        sprite.width = sprite.height = 40;
        // Every new GameObject joins the scene. Left in, this empty label would print as _ at 0,
        // 0. The child stays linked through the transform, so Clone still copies it.
        Player.Scene.Remove(cell);
        Player.Scene.Remove(Label("Label", "", 0, 0, cell.transform).gameObject);
        return cell;
    }
}
