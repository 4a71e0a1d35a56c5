using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class MatchTests {

    static Carta[] Cards() {
        // Keeps only the cards whose giocatore is the player, so a child Carta owned by another
        // player is not counted.
        return Hand.GetComponentsInChildren<Carta>().Where(c => c.giocatore == Hand).ToArray();
    }

    static bool Holds(int numero, Semi seme) {
        return Cards().Any(c => c.numero == numero && c.seme == seme);
    }

    /// <summary>A card of the hand that no other object on the table shows, so its sprite names it.</summary>
    static string Unique() {
        SpriteRenderer[] shown = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>();
        // JR and JN are never picked; First throws when no card qualifies, which fails the calling
        // test.
        return Cards().Select(c => c.GetComponent<SpriteRenderer>().sprite.name)
            .First(n => n != "JR" && n != "JN" && shown.Count(r => r.sprite != null && r.sprite.name == n) == 1);
    }

    /// <summary>Plays the player's turns until the condition holds: a draw, and the drawn card discarded.</summary>
    static void PlayUntil(Func<bool> condition) {
        // At most 40 turns: each one waits for the condition, or for the player's turn with no
        // draw yet and every card landed, then draws and discards.
        for (int turn = 0; turn < 40 && !condition(); turn++) {
            Until(() => condition() || (Match.turnoGiocatore && !Match.pescato && Dealt()));
            if (condition()) return;
            Click("Mazzo");
            Until(Dealt);
            // The last card of Cards is taken as the one just drawn. It is discarded when its name
            // is not JR or JN and shows on exactly one renderer; otherwise Unique picks another
            // card.
            string pescata = Cards().Last().GetComponent<SpriteRenderer>().sprite.name;
            SpriteRenderer[] shown = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>();
            bool sola = pescata != "JR" && pescata != "JN" && shown.Count(r => r.sprite != null && r.sprite.name == pescata) == 1;
            Driver.Drag(sola ? pescata : Unique(), "MonteScarti");
            Until(() => condition() || !Match.turnoGiocatore);
        }
        Assert.True(condition());
    }

    [Fact]
    public void StartingAMatchDealsElevenCardsToEachSeatAndShowsTheTurn() {
        Begin(3);
        Click("Spiegazione1");
        Assert.True(Find("Spiegazione2").activeSelf);
        Click("Spiegazione2");
        // The waiting label must show before the deal; then the player and Anna each reach at
        // least 11 cards.
        Until(() => Driver.Show().Contains("label: Cerco altri giocatori..."));
        Until(() => Hand.NumeroCarte() == 11 && Match.squadre[1].giocatori[1].NumeroCarte() >= 11);
        // Passing both explanation screens stores spiegazioni as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("spiegazioni"));
        // Anna is squadre[1].giocatori[1], the partner with no account is anonimo at
        // squadre[0].giocatori[1], and the player is Tu.
        Assert.Equal(new[] { "Anna", "anonimo", "Tu" }, new[] { Match.squadre[1].giocatori[1].nome, Match.squadre[0].giocatori[1].nome, Hand.nome });
        Until(() => Match.turnoGiocatore);
        Assert.Contains("Tu/turno: turno", Driver.Show());
    }

    [Fact]
    public void ClickingASeatOpensItsPlayersPopupAndClickingAgainClosesIt() {
        MyTurn();
        // Destra is Anna's seat: a first click opens her popup with her name and a rating of 0.40,
        // and a second click closes it.
        Click("Destra");
        Assert.True(Match.squadre[1].giocatori[1].popup.aperto);
        Driver.Wait(1f);
        string show = Driver.Show();
        Assert.Contains("Destra/popup/Nome: \"Anna\"", show);
        Assert.Contains("Destra/popup/Rating: \"Rating: 0.40\"", show);
        Click("Destra");
        Driver.Wait(1f);
        Assert.False(Match.squadre[1].giocatori[1].popup.aperto);
        Assert.DoesNotContain("Destra/popup/Nome", Driver.Show());
        // The partner has no account: its popup, in view, says so and shows no figures.
        Click("Compagno");
        Driver.Wait(1f);
        show = Driver.Show();
        Assert.Contains("Compagno/popup/NonRegistrato: \"Giocatore non registrato\"", show);
        Assert.DoesNotContain("Compagno/popup/Giocate", show);
    }

    [Fact]
    public void ADrawTakesTheAnnouncedCardOnceATurn() {
        MyTurn();
        // The deck shows its next card ahead. held counts the copies already in the hand, so one
        // held copy must become two after the draw.
        int numero = Match.mazzo.numero_prossima;
        Semi seme = Match.mazzo.seme_prossima;
        int held = Cards().Count(c => c.numero == numero && c.seme == seme);
        Click("Mazzo");
        Until(() => Hand.NumeroCarte() == 12 && Dealt());
        Assert.Equal(held + 1, Cards().Count(c => c.numero == numero && c.seme == seme));
        // A second draw in the same turn is refused with a message, and after OK the hand stays at
        // 12.
        Click("Mazzo");
        Assert.Contains("label: Hai gia pescato!", Driver.Show());
        Driver.Press("OK");
        Assert.Equal(12, Hand.NumeroCarte());
    }

    [Fact]
    public void SelectedCardsOrCardsDraggedOneByOneLayANewMeldAndCancelReturnsThem() {
        MyTurn();
        // 3C, 7Q and JF make no meld, so Cala stays hidden. Clicking 7Q and JF again deselects
        // them, and 3C 3Q 3P then bring up Cala, leaving 11 - 3 = 8.
        Click("3C", "7Q", "JF");
        Assert.DoesNotContain("Cala: Cala", Driver.Show());
        Click("7Q", "JF", "3Q", "3P");
        Assert.Contains("Cala: Cala", Driver.Show());
        Click("Cala");
        Until(() => Match.squadre[0].combinazioni.Count == 1);
        Assert.Equal(3, Match.squadre[0].combinazioni[0].NumeroCarte());
        Assert.Equal(8, Hand.NumeroCarte());
        // Each drag onto NuovaCombinazione takes one card out of the hand, 8 to 6. Annulla puts
        // both back, and 1.5 s later each card sits at its slot's x.
        Driver.Drag("7Q", "NuovaCombinazione");
        Driver.Drag("8Q", "NuovaCombinazione");
        Assert.Equal(6, Hand.NumeroCarte());
        Click("Annulla");
        Assert.Equal(8, Hand.NumeroCarte());
        Driver.Wait(1.5f);
        foreach (Carta c in Cards()) Assert.Equal(Hand.PosizioneCarta(c).x, c.transform.position.x, 2);
        Driver.Drag("7Q", "NuovaCombinazione");
        Driver.Drag("8Q", "NuovaCombinazione");
        // The third card asks for confirmation; Si lays the 7-8-9 run as a second meld, leaving 5.
        Driver.Drag("9Q", "NuovaCombinazione");
        Assert.Contains("label: Sicuro di voler creare", Driver.Show());
        Driver.Press("Si");
        Until(() => Match.squadre[0].combinazioni.Count == 2);
        Assert.Equal(5, Hand.NumeroCarte());
        Assert.False(Match.noConnessione.activeSelf || Match.partitaTerminata.activeSelf);
    }

    [Fact]
    public void AWildTwoSelectedWithTheNaturalTwoItStandsForIsLaidToo() {
        // Seed 47: the player holds 4P 3P 2P and 2Q.
        MyTurn(47);
        // Both twos go into the run with 4P and 3P, so the meld holds 4 cards and 11 - 4 = 7
        // remain.
        Click("4P", "3P", "2P", "2Q", "Cala");
        Until(() => Match.squadre[0].combinazioni.Count == 1 && Dealt());
        Driver.Wait(1.5f);
        Assert.Equal(4, Match.squadre[0].combinazioni[0].NumeroCarte());
        Assert.Equal(7, Hand.NumeroCarte());
    }

    [Fact]
    public void ACardDroppedOnTheTeamsMeldFitsOrComesBack() {
        MyTurn();
        Click("3C", "3Q", "3P", "Cala");
        Until(() => Match.squadre[0].combinazioni.Count == 1);
        // 7Q does not fit the three threes: the meld stays at 3 and the card returns to the hand.
        // 3F fits, making 4 and leaving 7.
        Driver.Drag("7Q", "Squadra1/Combinazione(Clone)");
        Assert.Equal(3, Match.squadre[0].combinazioni[0].NumeroCarte());
        Until(() => Holds(7, Semi.Quadri) && Driver.Show().Contains("Tu/Carta(Clone): 7Q"));
        Driver.Drag("3F", "Squadra1/Combinazione(Clone)");
        Until(() => Match.squadre[0].combinazioni[0].NumeroCarte() == 4);
        Assert.Equal(7, Hand.NumeroCarte());
        // A wild card on the run asks where it goes; Sopra puts it above 9Q and sends that place.
        Click("Mazzo", "7Q", "8Q", "9Q", "Cala");
        Until(() => Match.squadre[0].combinazioni.Count == 2 && Dealt());
        Driver.Wait(1.5f);
        Driver.Drag("2P", "8Q");
        Assert.Contains("button: Lascia Sotto", Driver.Show());
        MenuTests.Printed(() => Driver.Press("Sopra"), "tcp< AC#2#2#1#0#0#1");
        Driver.Wait(1.5f);
        Carta[] run = Match.squadre[0].combinazioni[1].GetComponentsInChildren<Carta>();
        Assert.True(run.Single(c => c.numero == 2).transform.position.y > run.Single(c => c.numero == 9).transform.position.y);
        Assert.False(Match.partitaTerminata.activeSelf);
    }

    [Fact]
    public void TheHandSortsByNumberOrSuitAndACardDroppedOnAnotherMovesThere() {
        MyTurn();
        // Zip brings up the sort buttons. PerNumero orders numbers and PerSeme orders suits in
        // Semi order, both read left to right by x.
        Click("Zip");
        Driver.Wait(1f);
        Assert.Contains("PerNumero: PerNumero", Driver.Show());
        Click("PerNumero");
        int[] numeri = Cards().OrderBy(c => c.transform.position.x).Select(c => c.numero).ToArray();
        Assert.Equal(numeri.OrderBy(n => n), numeri);
        Click("PerSeme");
        Semi[] semi = Cards().OrderBy(c => c.transform.position.x).Select(c => c.seme).ToArray();
        Assert.Equal(semi.OrderBy(n => n), semi);
        Carta primo = Cards().OrderBy(c => c.transform.position.x).First();
        // Dropping JF on the leftmost card makes JF the leftmost.
        Driver.Drag("JF", primo.GetComponent<SpriteRenderer>().sprite.name);
        Driver.Wait(1f);
        Assert.Equal("JF", Cards().OrderBy(c => c.transform.position.x).First().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void AClickOnThePileOpensItsWindowAndYesTakesEveryCardIntoTheHand() {
        MyTurn();
        // The pile starts with one card; Lascia closes its window and leaves the card there.
        Assert.Equal(1, Match.monteScarti.NumeroCarte());
        Click("MonteScarti");
        Assert.True(Match.monteScarti.finestraMonteScarti.activeSelf);
        Driver.Wait(1f);
        Click("Lascia");
        Assert.False(Match.monteScarti.finestraMonteScarti.activeSelf);
        Assert.Equal(1, Match.monteScarti.NumeroCarte());
        Click("MonteScarti");
        Driver.Wait(1f);
        // Prendi takes the whole pile: 11 + 1 = 12 cards, including the 1 of Fiori. This counts as
        // the turn's draw and empties the pile.
        Click("Prendi");
        Until(() => Hand.NumeroCarte() == 12 && Holds(1, Semi.Fiori));
        Assert.True(Match.pescato);
        Assert.Equal(0, Match.monteScarti.NumeroCarte());
    }

    [Fact]
    public void ACardDroppedOnThePileAfterDrawingEndsTheTurn() {
        MyTurn();
        // A discard before drawing is refused.
        Driver.Drag("JF", "MonteScarti");
        Assert.Contains("label: Non hai ancora pescato!", Driver.Show());
        Driver.Press("OK");
        Click("MonteScarti");
        Driver.Wait(1f);
        Click("Prendi");
        Until(() => Hand.NumeroCarte() == 12 && Dealt());
        // AF, just taken from the pile, may not go straight back. JF may, which ends the turn at
        // 11 cards with JF on top of the pile.
        Driver.Drag("AF", "MonteScarti");
        Assert.Contains("label: l'ultima carta pescata", Driver.Show());
        Driver.Press("Ok");
        Driver.Drag("JF", "MonteScarti");
        Until(() => !Match.turnoGiocatore);
        Assert.Equal(11, Hand.NumeroCarte());
        Assert.Equal("JF", Match.monteScarti.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheOtherSeatsDrawsDiscardsAndMeldsShowOnTheTable() {
        MyTurn();
        Giocatore anna = Match.squadre[1].giocatori[1];
        // Before the player's first turn, the other team already has a meld of 3, Anna holds 8
        // cards, and AF tops the pile.
        Assert.Single(Match.squadre[1].combinazioni);
        Assert.Equal(3, Match.squadre[1].combinazioni[0].NumeroCarte());
        Assert.Equal(8, anna.NumeroCarte());
        Assert.Equal("AF", Match.monteScarti.GetComponent<SpriteRenderer>().sprite.name);
        // The cards held by the two remaining seats, summed before and after play comes round to
        // Anna again, must change.
        int mazzo = Match.squadre[0].giocatori[1].NumeroCarte() + Match.squadre[1].giocatori[0].NumeroCarte();
        PlayUntil(() => Match.squadre[1].giocatori[1].mioTurno);
        Until(() => Match.monteScarti.NumeroCarte() >= 2);
        Assert.NotEqual(mazzo, Match.squadre[0].giocatori[1].NumeroCarte() + Match.squadre[1].giocatori[0].NumeroCarte());
    }

    [Fact]
    public void AnEmptiedHandTakesThePozzettosElevenCards() {
        MyTurn(20);
        // With seed 20 a hand empties during play. The other team (squadre[1]) takes its pozzetto,
        // pozzi[0] is hidden, and one of its seats holds 11.
        PlayUntil(() => Match.pozzettoPrendere > 0);
        Assert.True(Match.squadre[1].pozzetto);
        Until(() => !Match.pozzi[0].gameObject.activeSelf);
        Assert.Contains(11, new[] { Match.squadre[1].giocatori[0].NumeroCarte(), Match.squadre[1].giocatori[1].NumeroCarte() });
    }

    [Fact]
    public void AMatchPlayedToTheEndShowsTheScoreWindowAndContinueGoesOn() {
        MyTurn();
        // Plays until the match ends and the score window exists; its rows show totals, victory
        // points and each team's player names.
        PlayUntil(() => Match.isPartitaTerminata && Find("FinestraPunteggio") != null);
        Driver.Wait(1f);
        string show = Driver.Show();
        foreach (string riga in new[] { "Squadra1/Totale", "Squadra2/Totale", "Squadra1/VictoryPoint", "Squadra2/Giocatori" })
            Assert.Contains("FinestraPunteggio/" + riga + ": ", show);
        Assert.Contains("Squadra1/Giocatori: \"Tu - anonimo\"", show);
        Click("Continua");
        Until(() => Application.loadedLevel == 2 || Application.loadedLevel == 5);
    }

    [Fact]
    public void EsciOrEscapeAsksLeaveGoesToTheMenuAndNoServerShowsItsPanel() {
        MyTurn();
        // Resta closes AlertEsci with the GUI still shown. Escape followed by Abbandona returns to
        // scene 2.
        Click("Esci");
        Assert.True(Find("AlertEsci").activeSelf);
        Click("Resta");
        Assert.False(Find("AlertEsci") != null && Find("AlertEsci").activeSelf);
        Assert.True(Match.mostraGui);
        Driver.Key("escape");
        Click("Abbandona");
        Until(() => Application.loadedLevel == 2);
        // With the server stopped, the next match shows the noConnessione panel.
        ServerDown();
        Begin(3);
        Click("Spiegazione1", "Spiegazione2");
        Until(() => Match.noConnessione.activeSelf);
    }
}
