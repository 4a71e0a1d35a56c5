/*
 * Checks the game rules directly on scene objects instead of playing them: when a lay is allowed,
 * how melds grow and swap wild cards, burraco and team scoring, victory-point bands, star
 * thresholds, registration form checks, trophy and star bookkeeping, launch counting, the meld
 * grid layout and the score swap at an odd seat. C clones Match.prefabCarta with a number and
 * suit. Cala runs the lay button's check on a selection, Meld adds a meld for a team, and Chiudi
 * ends the match with given hand points so the score window's texts can be read. Static state
 * shared with the game, the selected-card list and Team's grid settings, is reset by the helpers
 * or tests that touch it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

// The rules under the jobs, through the scripts' own objects in the example's scenes: the match
// scene without a match (no explanation clicked, so no connection) unless a rule needs the server.
public class RuleTests {

    /// <summary>
    /// The default suit, Quadri, puts cards given only a number in one suit, which a run needs.
    /// </summary>
    static Carta C(int numero, Semi seme = Semi.Quadri) {
        Carta c = UnityEngine.Object.Instantiate(Match.prefabCarta);
        c.numero = numero;
        c.seme = seme;
        return c;
    }

    // Selects the cards as a click does and asks the lay button whether it shows.
    static bool Cala(params Carta[] carte) {
        // carteSelezionate is static and shared with the game, so it is cleared before, to drop
        // any earlier selection, and after, so later checks and melds start empty. The answer is
        // whether the lay button's sprite ends up enabled.
        Carta.carteSelezionate.Clear();
        Carta.carteSelezionate.AddRange(carte);
        Match.pulsanteCala.controlloCarteSelezionate();
        Carta.carteSelezionate.Clear();
        return Match.pulsanteCala.GetComponent<SpriteRenderer>().enabled;
    }

    // A meld laid by a team while it is not the player's turn (nothing is sent).
    static CombinazioneCreata Meld(int squadra, params Carta[] carte) {
        // The melds built this way end up in the team's combinazioni, which the grid test reads by
        // index.
        return Match.squadre[squadra].NuovaCombinazione(carte.ToList());
    }

    // The score window shows the seats' names, which the match's start gives them.
    static void Chiudi(int mano1, int mano2) {
        foreach (Team t in Match.squadre)
            foreach (Giocatore g in t.giocatori) g.nome = g.name;
        // Team 0's and team 1's points in hand go first and second. One frame follows so the
        // window's texts are set before Text reads them.
        Match.ChiudiPartita(mano1, mano2, 0);
        Driver.Frame();
    }

    static string Text(string path) {
        // The score window's cells are addressed by paths such as Squadra1/Totale.
        return Find(path).GetComponent<TextMesh>().text;
    }

    [Fact]
    public void SetsAndRunsOfThreeTakeOneWildCardAndTheAceAtEitherEnd() {
        Begin(3);
        // The turn is set so that only the selection decides.
        Match.turnoGiocatore = true;
        Assert.True(Cala(C(7, Semi.Cuori), C(7, Semi.Picche), C(7, Semi.Fiori)));
        Assert.True(Cala(C(7, Semi.Cuori), C(7, Semi.Picche), C(2, Semi.Fiori)));
        // A 14, the joker, may sit in the middle of a set of 7s.
        Assert.True(Cala(C(7, Semi.Cuori), C(14), C(7, Semi.Picche)));
        // Three 2s are refused: wild cards alone make no set.
        Assert.False(Cala(C(2, Semi.Cuori), C(2, Semi.Picche), C(2, Semi.Fiori)));
        Assert.False(Cala(C(7, Semi.Cuori), C(7, Semi.Picche), C(8, Semi.Fiori)));
        // Two jokers and a 7 are refused: one wild card at most.
        Assert.False(Cala(C(14, Semi.Cuori), C(14, Semi.Picche), C(7)));
        // Run cards may be selected in any order, but must share a suit.
        Assert.True(Cala(C(8), C(7), C(9)));
        Assert.False(Cala(C(7), C(8), C(9, Semi.Fiori)));
        // 9, a Fiori 2 and 7: the 2 stands for the missing 8.
        Assert.True(Cala(C(9), C(2, Semi.Fiori), C(7)));
        // The ace fits above the king (J Q K A) and also below the 2 (A 2 3), where the 2 of the
        // run's suit counts as a natural card.
        Assert.True(Cala(C(1), C(12), C(13), C(11)));
        Assert.True(Cala(C(1), C(12), C(13)));
        Assert.True(Cala(C(3), C(1), C(2)));
        Assert.True(Cala(C(7), C(8), C(9), C(10)));
        // 7 8 9 5 leaves the 6 missing with no wild card to cover it, and a 5 of another suit with
        // a wild 2 is refused as well.
        Assert.False(Cala(C(7), C(8), C(9), C(5)));
        Assert.False(Cala(C(7), C(8), C(9), C(5, Semi.Picche), C(2, Semi.Fiori)));
        // A natural 2 of the run's suit completes 2 to 5, and the Fiori 2 is its one wild card.
        Assert.True(Cala(C(5), C(4), C(3), C(2), C(2, Semi.Fiori)));
    }

    [Fact]
    public void LayingChecksTheTurnTheSelectionAndWhatIsLeftToClose() {
        Begin(3);
        Team squadra = Match.squadre[0];
        Carta[] scala = { C(7), C(8), C(9) };
        // The cards are put in the hand, so the check can weigh what would remain in it after
        // laying.
        foreach (Carta c in scala) Hand.InsertCarta(c);
        // Not the player's turn: refused even for a valid run.
        Assert.False(Cala(scala));
        Match.turnoGiocatore = true;
        Assert.False(Cala(scala[0], scala[1]));
        // With the turn and pescato set, the three-card run lays.
        Match.pescato = true;
        Assert.True(Cala(scala));
        squadra.pozzetto = true;
        squadra.burraco = true;
        // With pozzetto taken, laying every card in hand is refused even though the team has a
        // burraco.
        Assert.False(Cala(scala));
        squadra.burraco = false;
        Match.pescato = false;
        // With pescato false, the same lay is refused again.
        Assert.False(Cala(scala));
        Hand.InsertCarta(C(12, Semi.Fiori));
        Match.pescato = true;
        // With a fourth card, one would be left after laying: refused while the team has no
        // burraco, allowed once it has one.
        Assert.False(Cala(scala));
        squadra.burraco = true;
        Assert.True(Cala(scala));
    }

    [Fact]
    public void AMeldGrowsAtEitherEndAndANaturalCardTakesTheWildCardsPlace() {
        Begin(3);
        Assert.Equal(2, Meld(0, C(7), C(8), C(9, Semi.Fiori)).NumeroCarte());
        CombinazioneCreata scala = Meld(0, C(10), C(11), C(12));
        // 10 J Q grows up with the K and down with the 9, and the ace goes above the king. A 7
        // would leave a gap, and an 8 of another suit is refused although 8 comes next.
        Assert.True(scala.InsertCarta(C(13)));
        Assert.True(scala.InsertCarta(C(9)));
        Assert.True(scala.InsertCarta(C(1)));
        Assert.False(scala.InsertCarta(C(7)));
        Assert.False(scala.InsertCarta(C(8, Semi.Picche)));
        // ToString lists the cards high to low, with the ace first when it sits above the king.
        Assert.Equal("#Quadri-1#Quadri-13#Quadri-12#Quadri-11#Quadri-10#Quadri-9", scala.ToString());
        // K, A, Q given in any order is still stored as A K Q.
        Assert.Equal("#Quadri-1#Quadri-13#Quadri-12", Meld(0, C(13), C(1), C(12)).ToString());
        CombinazioneCreata bassa = Meld(0, C(3), C(4), C(2));
        // On 2 3 4 the ace goes low, so it ends the string after the 2.
        Assert.True(bassa.InsertCarta(C(1)));
        Assert.EndsWith("#Quadri-2#Quadri-1", bassa.ToString());

        CombinazioneCreata tris = Meld(0, C(7, Semi.Cuori), C(7, Semi.Picche), C(7, Semi.Fiori));
        // A set of 7s takes a further 7 and one joker, but neither an 8 nor a second joker.
        Assert.True(tris.InsertCarta(C(7)));
        Assert.False(tris.InsertCarta(C(8)));
        Assert.True(tris.InsertCarta(C(14)));
        Assert.False(tris.InsertCarta(C(14, Semi.Picche)));

        CombinazioneCreata buco = Meld(0, C(7), C(9), C(14, Semi.Cuori));
        // The joker stands for the 8, so it is stored between the 9 and the 7.
        Assert.Equal("#Quadri-9#Cuori-14#Quadri-7", buco.ToString());
        float alto = buco.GetComponent<BoxCollider>().size.y;
        // When the natural 8 arrives, it takes the joker's place, sostituita is set, the joker
        // moves to the end, and the collider grows by 0.54 in height for the extra card.
        Assert.True(buco.InsertCarta(C(8)));
        Assert.True(buco.sostituita);
        Assert.Equal("#Quadri-9#Quadri-8#Quadri-7#Cuori-14", buco.ToString());
        Assert.Equal(alto + 0.54f, buco.GetComponent<BoxCollider>().size.y, 3);

        // 4, 2, 2: the 2 of another suit stands for the 3, which takes its place.
        CombinazioneCreata quattro = Meld(0, C(4), C(2, Semi.Fiori), C(2));
        Assert.True(quattro.InsertCarta(C(3)));
        Assert.Equal("#Quadri-4#Quadri-3#Quadri-2#Fiori-2", quattro.ToString());
        // A run with a wild 2 takes no jolly, not even one of its suit above a queen.
        Assert.False(Meld(0, C(12), C(11), C(2, Semi.Fiori)).InsertCarta(C(14)));
    }

    [Fact]
    public void SevenCardsMakeABurracoCleanOrDirtyAndTheTeamTotalsCountThem() {
        Begin(3);
        CombinazioneCreata pulito = Meld(0, C(3), C(4), C(5));
        // 3 to 8 is six cards: no burraco yet, neither on the meld nor on the team.
        foreach (int n in new[] { 6, 7, 8 }) pulito.InsertCarta(C(n));
        Assert.Equal(0, pulito.burraco);
        Assert.False(Match.squadre[0].burraco);
        // The 9 makes seven cards. burraco becomes 2 for this all-natural run and sets the team's
        // flag, while the six kings and a joker below give 1.
        pulito.InsertCarta(C(9));
        Assert.Equal(2, pulito.burraco);
        Assert.True(Match.squadre[0].burraco);
        // 45 for 3 to 9 matches 5 points for each card from 3 to 7 and 10 for the 8 and 9. It fits
        // the 50 of two aces and a 2 and the 90 of six kings and a joker.
        Assert.Equal(45, pulito.PuntiCarte());
        Assert.Equal(50, Meld(0, C(1, Semi.Cuori), C(1, Semi.Picche), C(2)).PuntiCarte());

        CombinazioneCreata sporco = Meld(1, C(13, Semi.Cuori), C(13, Semi.Picche), C(13, Semi.Fiori));
        foreach (Semi s in new[] { Semi.Quadri, Semi.Cuori, Semi.Picche }) sporco.InsertCarta(C(13, s));
        sporco.InsertCarta(C(14));
        Assert.Equal(1, sporco.burraco);
        Assert.True(Match.squadre[1].burraco);
        Assert.Equal(90, sporco.PuntiCarte());

        // Team 0: 95 on the table, 200 clean, its pozzetto, 100 for closing, 30 in hand; team 1:
        // 90 on the table, 100 dirty, no pozzetto.
        Match.squadre[0].pozzetto = true;
        // Team 0 holds 30 in hand and team 1 holds 0.
        Chiudi(30, 0);
        // Team 0's Carte is 45 + 50 on the table minus 30 in hand, or 65, so its total is 65 + 200
        // + 100 = 365. Team 1's total is 90 + 100 - 100 for the pozzetto, or 90.
        Assert.Equal(new[] { "65", "200", "0", "0", "100", "365" }, new[] { "Carte", "BurracoPulito", "BurracoSporco", "Pozzetto", "Chiusura", "Totale" }.Select(r => Text("Squadra1/" + r)));
        Assert.Equal(new[] { "90", "0", "100", "-100", "0", "90" }, new[] { "Carte", "BurracoPulito", "BurracoSporco", "Pozzetto", "Chiusura", "Totale" }.Select(r => Text("Squadra2/" + r)));
    }

    [Fact]
    public void VictoryPointsFollowTheScoreDifferenceBandsAtTheirEdges() {
        int[] diff = { 40, 45, 120, 125, 200, 205, 300, 305, 400, 405, 500, 505, 620, 625, 740, 745, 870, 875, 1000, 1005, -45 };
        // Each difference sits just either side of a band edge, paired with team 0's victory
        // points: 40 gives 10 and 45 gives 11, up to 1005, which gives 20, while -45 gives 9.
        int[] vinti = { 10, 11, 11, 12, 12, 13, 13, 14, 14, 15, 15, 16, 16, 17, 17, 18, 18, 19, 19, 20, 9 };
        for (int i = 0; i < diff.Length; i++) {
            // Team 0 closes (+100), neither has its pozzetto (-100 each): the difference is 100 - in
            // hand 1 + in hand 2.
            Begin(3);
            // For 205, team 0 holds 0 and team 1 holds 105, so 100 + 105 = 205. For -45, team 0
            // holds 145, so 100 - 145 = -45.
            Chiudi(System.Math.Max(0, 100 - diff[i]), System.Math.Max(0, diff[i] - 100));
            Assert.Equal(diff[i], int.Parse(Text("Squadra1/Totale")) - int.Parse(Text("Squadra2/Totale")));
            // Team 0's points and team 1's always add up to 20, so 45 shows 11/9.
            Assert.Equal(vinti[i] + "/" + (vinti[i] == 10 ? 10 : 20 - vinti[i]), Text("Squadra1/VictoryPoint") + "/" + Text("Squadra2/VictoryPoint"));
        }
        // Only the last case, -45, is still loaded; team 0 lost it, so the badge reads perso.
        Assert.Equal("perso", Find("BollinoRisultato").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void StarsNeedTenGamesAndFortyPercentThenTwentyGamesAndSixtyFivePercent() {
        // Under ten games the star is 1 whatever the wins. From ten games, 40% wins give 2 (4 of
        // 10 but not 3). Under twenty games even every win stays 2, and from twenty, 65% gives 3
        // (13 of 20 but not 12).
        Assert.Equal(1, Stella.NumeroStella(0, 0));
        Assert.Equal(1, Stella.NumeroStella(9, 9));
        Assert.Equal(1, Stella.NumeroStella(10, 3));
        Assert.Equal(2, Stella.NumeroStella(10, 4));
        Assert.Equal(2, Stella.NumeroStella(19, 19));
        Assert.Equal(2, Stella.NumeroStella(20, 12));
        Assert.Equal(3, Stella.NumeroStella(20, 13));
    }

    // Types each value into the registration form's fields in order (Nome, Cognome, Giorno, Mese,
    // Anno, Email, Pwd, Conferma), clicking each first as a player does.
    static Form Fill(params string[] valori) {
        // Each field is clicked by its name under pulsanti/Registrazione, in form.testi order.
        // Fewer values fill only the first fields, and more values than fields would run past
        // testi.
        Form form = Find("pulsanti/Registrazione").GetComponent<Form>();
        for (int i = 0; i < valori.Length; i++) {
            Click("pulsanti/Registrazione/" + form.testi[i].name);
            Driver.Type(valori[i]);
        }
        return form;
    }

    static string Sprite(TextInput t) {
        // The sprite's name is the field's mark, textInputOk or textInputErrore.
        return t.GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void TheFormValidatesOnlyWhenTheEmailAndTheNumbersAreWellFormed() {
        Begin(6);
        Form form = Fill("Anna", "Bianchi", "1a", "5", "1990", "anna@posta", "segreta", "segreta");
        // Day 1a and an email with no dot after the @ are marked wrong, so validate returns null.
        Assert.Null(form.validate());
        // Only the first six fields, up to the email, are compared here.
        Assert.Equal(new[] { "textInputOk", "textInputOk", "textInputErrore", "textInputOk", "textInputOk", "textInputErrore" }, form.testi.Take(6).Select(Sprite));
        Click("pulsanti/Registrazione/Email");
        Driver.Type(".it ");
        Click("pulsanti/Registrazione/Giorno");
        // Backspace after clicking Giorno turns 1a into 1.
        Driver.Key("Backspace");
        IDictionary<string, string> dati = form.validate();
        Assert.Equal("anna@posta.it", dati["Email"]);
        Assert.Equal("1", dati["Giorno"]);
        Assert.Equal("1990", dati["Anno"]);
    }

    // The fields' marks after Registrami (+ valid, - marked wrong), and whether the request left.
    static string Nato(System.DateTime d, string pwd, string conferma) {
        Begin(6);
        // A new GUID email for each call keeps every registration new.
        Form form = Fill("Anna", "Bianchi", d.Day.ToString(), d.Month.ToString(), d.Year.ToString(), System.Guid.NewGuid().ToString("N") + "@posta.it", pwd, conferma);
        MenuRegistrazione menu = Find("MenuRegistrazione").GetComponent<MenuRegistrazione>();
        Click("Registrami");
        // The request counts as sent if the waiting window is up or either registration alert is
        // showing.
        bool inviata = menu.waitingWindow || menu.alertOkRegistrazione.activeSelf || menu.alertRegistrato.activeSelf;
        // One mark per field in form order: ++---+++ means day, month and year are wrong.
        return string.Concat(form.testi.Select(t => t.okTesto ? "+" : "-")) + (inviata ? " inviata" : "");
    }

    [Fact]
    public void RegistrationNeedsFifteenYearsAndTheSamePasswordTwice() {
        System.Globalization.CultureInfo cultura = System.Globalization.CultureInfo.CurrentCulture;
        // The culture is fixed for the test and set back in finally.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        try {
            System.DateTime quindici = System.DateTime.Today.AddYears(-15);
            // A birth date one week short of fifteen years marks the three date fields wrong. One
            // week past passes them, but segreta and Segreta differ in case, so both password
            // fields are marked. Only Segreta typed twice sends the request.
            Assert.Equal("++---+++", Nato(quindici.AddDays(7), "segreta", "segreta"));
            Assert.Equal("++++++--", Nato(quindici.AddDays(-7), "segreta", "Segreta"));
            Assert.Equal("++++++++ inviata", Nato(quindici.AddDays(-7), "Segreta", "Segreta"));
            // The sent registration is expected to reach its success alert.
            Until(() => Find("alertOkRegistrazione") != null);
        } finally {
            System.Globalization.CultureInfo.CurrentCulture = cultura;
        }
    }

    [Fact]
    public void TrophiesCountOnlyWithAnAccountStopAtAHundredAndStarsCostExperience() {
        Begin(3, ("esperienza", 1300));
        // No id_utente is stored yet, so incrementing trophy 4 leaves it at 0.
        SocialPlugin.incrementaTrofeo(4);
        Assert.Equal(0, SocialPlugin.statoTrofeo(4));

        PlayerPrefs.SetInt("id_utente", 999);
        PlayerPrefs.SetInt("trofeo_0", 96);
        // From 96, one step reaches the 100 cap. The just-completed flag then answers once for
        // trophy 0 and is cleared.
        SocialPlugin.incrementaTrofeo(0);
        Assert.True(SocialPlugin.hasTrofeoAppenaCompletato());
        Assert.True(SocialPlugin.trofeoAppenaCompletato(0));
        Assert.False(SocialPlugin.hasTrofeoAppenaCompletato());
        SocialPlugin.incrementaTrofeo(0);
        // Another step stays at 100, and resetTrofeo leaves completed trophy 0 at 100, as the
        // final string shows.
        SocialPlugin.resetTrofeo(0);
        SocialPlugin.incrementaTrofeo(3);
        SocialPlugin.incrementaTrofeo(3);
        // Two steps give trophy 3 a value of 40; its reset brings it back to 0.
        Assert.Equal(40, SocialPlugin.statoTrofeo(3));
        SocialPlugin.resetTrofeo(3);
        SocialPlugin.incrementaTrofeo(4);
        // One value per trophy, 0 to 4, joined with commas.
        Assert.Equal("100,0,0,0,1", SocialPlugin.stringaTrofei());

        SocialPlugin.acquistaStella(500, "3", Match);
        SocialPlugin.acquistaStella(500, "5", Match);
        // Two stars at 500 each from 1300 leave 300, and the ids are stored comma-joined in the
        // order bought.
        Assert.Equal("3,5", PlayerPrefs.GetString("stelle_comprate"));
        Assert.Equal(300, PlayerPrefs.GetInt("esperienza"));
        // The check passes for exactly 300 and fails for 301, so it tests for at least that much.
        Assert.True(SocialPlugin.have_esperienza(300));
        Assert.False(SocialPlugin.have_esperienza(301));
        SocialPlugin.applicaStella("5", Match);
        Assert.Equal(5, PlayerPrefs.GetInt("stella_applicata"));
    }

    [Fact]
    public void TheMenuCountsLaunchesWithoutAnAccountAndAsksToRegisterFromTheSixth() {
        Begin(2, ("numeroAvvio", 4));
        Driver.Frame();
        // From 4 the count rises to 5, and the menu stays loaded.
        Assert.Equal(5, PlayerPrefs.GetInt("numeroAvvio"));
        Assert.Equal("mainMenu", Application.loadedLevelName);
        Begin(2, ("numeroAvvio", 5));
        Until(() => Application.loadedLevelName == "Registrazione", 2f);
        // At 5 the menu moves to Registrazione within 2 seconds, and the count stays at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("numeroAvvio"));
        Begin(2, ("numeroAvvio", 2), ("email", "nessuno@posta.it"), ("password", "x"));
        // With credentials stored, the count stays at 2 and giocoSenzaLogin is set to 1.
        Assert.Equal(2, PlayerPrefs.GetInt("numeroAvvio"));
        Assert.Equal(1, PlayerPrefs.GetInt("giocoSenzaLogin"));
    }

    [Fact]
    public void AFullMeldGridGainsAColumnAndMovesItsMeldsCloser() {
        Begin(3);
        // The static grid settings are saved here and restored in finally, since they outlive a
        // single test.
        int perRiga = Team.combinazioniPerRiga;
        float offSet = Team.offSetX;
        Team squadra = Match.squadre[0];
        try {
            // Two full rows of sets: the per-row count is unchanged, and the first meld of the
            // second row starts at the team's x, more than 4 below its y.
            for (int i = 0; i < 2 * perRiga; i++) Meld(0, C(7, Semi.Cuori), C(7, Semi.Picche), C(7, Semi.Fiori));
            Assert.Equal(perRiga, Team.combinazioniPerRiga);
            Vector3 primaSotto = squadra.combinazioni[perRiga].transform.position;
            Assert.Equal(squadra.transform.position.x, primaSotto.x, 3);
            Assert.True(primaSotto.y < squadra.transform.position.y - 4f);
            // One more meld overflows the grid, which gains a column. After 1.5 seconds of
            // movement, meld perRiga sits on the first row at team x + (offSet - 0.2) × perRiga,
            // so the spacing shrank by 0.2, and meld 2·perRiga stays at the second row's y.
            Meld(0, C(7, Semi.Cuori), C(7, Semi.Picche), C(7, Semi.Fiori));
            Driver.Wait(1.5f);
            Vector3 ora = squadra.combinazioni[perRiga].transform.position;
            Assert.Equal(squadra.transform.position.x + (offSet - 0.2f) * perRiga, ora.x, 3);
            Assert.Equal(squadra.transform.position.y, ora.y, 3);
            Assert.Equal(primaSotto.y, squadra.combinazioni[2 * perRiga].transform.position.y, 3);
            // The other team's grid and the next match keep their spacing.
            Meld(1, C(7, Semi.Cuori), C(7, Semi.Picche), C(7, Semi.Fiori));
            Meld(1, C(7, Semi.Cuori), C(7, Semi.Picche), C(7, Semi.Fiori));
            // Team 1's second meld still sits one full offSet to the right.
            Assert.Equal(Match.squadre[1].transform.position.x + offSet, Match.squadre[1].combinazioni[1].transform.position.x, 3);
            Begin(3);
            // A new match starts from the saved values again.
            Assert.Equal((perRiga, offSet), (Team.combinazioniPerRiga, Team.offSetX));
        } finally {
            Team.combinazioniPerRiga = perRiga;
            Team.offSetX = offSet;
        }
    }

    [Fact]
    public void AtAnOddSeatTheEndOfMatchScoresAreSwappedSoTheOwnTeamGetsItsOwn() {
        System.IO.TextWriter err = System.Console.Error;
        System.IO.StringWriter log = new System.IO.StringWriter();
        // Console.Error is captured, because the Server:PT# line with two numbers is read from it
        // once the match ends.
        System.Console.SetError(log);
        try {
            MyTurn();
            // MyTurn leaves the player at position 1, an odd seat.
            Assert.Equal(1, Match.posizioneAttivo);
            // Draw and discard a card that is not a joker until the match ends.
            while (true) {
                // Waits up to 120 seconds for the match to end or for the player's turn with cards
                // dealt.
                Until(() => Match.isPartitaTerminata || Match.turnoGiocatore && Dealt(), 120f);
                if (Match.isPartitaTerminata) break;
                Click("Mazzo");
                Until(Dealt);
                // After drawing from Mazzo, the last card in hand that is not a 14 goes on the
                // discard pile.
                Match.monteScarti.MouseUp(Hand.GetComponentsInChildren<Carta>().Last(c => c.numero != 14));
            }
            Until(() => UnityEngine.Object.FindObjectsOfType<FinestraPunteggio>().Length > 0);
        } finally {
            System.Console.SetError(err);
        }
        System.Text.RegularExpressions.Match pt = System.Text.RegularExpressions.Regex.Match(log.ToString(), @"Server:PT#(\d+)#(\d+)");
        int pari = int.Parse(pt.Groups[1].Value), dispari = int.Parse(pt.Groups[2].Value);
        // The two numbers must differ, so a missing swap would show. The second (dispari) must be
        // team 0's hand points and the first (pari) team 1's.
        Assert.NotEqual(pari, dispari);
        Assert.Equal(dispari, Match.squadre[0].PuntiInMano);
        Assert.Equal(pari, Match.squadre[1].PuntiInMano);
    }
}
