/*
 * Checks the ranking's stored list directly, saving through Game.score and saveScore in a new
 * folder per test and reading back with readScore.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RankingTests
{
    public RankingTests()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
    }

    static void Save(params float[] scores)
    {
        foreach (float score in scores)
        {
            Game.score = score;
            Ranking.saveScore();
        }
    }

    [Fact]
    public void SavedScoresAreSortedFastestFirstAndTheSixthDropped()
    {
        // Six saves into five slots: the slowest, 9, is dropped and the rest read back ascending.
        Save(5.5f, 3.25f, 9f, 1.125f, 7f, 2f);
        Assert.Equal(new List<float> { 1.125f, 2f, 3.25f, 5.5f, 7f }, Ranking.readScore());
    }

    [Fact]
    public void ZeroIsNotSavedAndEmptySlotsReadTheDefault()
    {
        Save(0f, 4.5f);
        Assert.Equal(new List<float> { 4.5f, 99999999, 99999999, 99999999, 99999999 }, Ranking.readScore());
    }
}
