using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class MatchTests {

    [Fact]
    public void StartingAMatchDealsElevenCardsToEachSeatAndShowsTheTurn() {
        Begin(3);
        Click("Spiegazione1");
        Assert.True(Find("Spiegazione2").activeSelf);
        Click("Spiegazione2");
        Until(() => Driver.Show().Contains("label: Cerco altri giocatori..."));
        Until(() => Hand.NumeroCarte() == 11 && Match.squadre[1].giocatori[1].NumeroCarte() >= 11);
        Assert.Equal(1, PlayerPrefs.GetInt("spiegazioni"));
        Assert.Equal("Tu", Hand.nome);
        Assert.Equal(new[] { "Anna", "Carla", "Tu" }, new[] { Match.squadre[1].giocatori[1].nome, Match.squadre[0].giocatori[1].nome, Hand.nome });
        Until(() => Match.turnoGiocatore);
        Assert.Contains("Tu/turno: turno", Driver.Show());
    }
}
