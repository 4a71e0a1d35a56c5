/*
 * Tests for the leaderboard, app sharing, trophies, star purchases and the login and registration
 * forms, run through Harness as in MenuTests. Each test calls Begin with a scene index and
 * preference pairs, then clicks, presses keys, types and waits, and checks PlayerPrefs and what
 * Driver.Show and Find report. NewFacebookAccount gives FB.Profile a new id and email, so each use
 * of the Facebook button starts from an account not yet registered. Active reads visibility
 * through Find, and Fill types into a form by tabbing between fields. Several tests end by calling
 * ServerDown and check that each screen falls back to its error label or alert.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class ProfileTests {

    // The sign-in stand-in's account as a new one, not yet registered.
    static string NewFacebookAccount() {
        // Ticks differ from one call to the next, and the email is built from them, so each call
        // yields a different account. The chained assignment returns the email.
        FB.Profile["id"] = DateTime.Now.Ticks.ToString();
        return FB.Profile["email"] = "fb" + FB.Profile["id"] + "@example.com";
    }

    // Shown: Find sees active objects only.
    static bool Active(string name) {
        // This is false both for an object that is inactive and for one that no longer exists.
        return Find(name) != null;
    }

    // Clicks the first field and types each text, tab moving to the next field.
    static void Fill(string first, params string[] texts) {
        Click(first);
        for (int i = 0; i < texts.Length; i++) {
            // Tab is pressed only between texts, so n texts fill n fields in tab order, starting
            // with the clicked one.
            if (i > 0) Driver.Key("tab");
            Driver.Type(texts[i]);
        }
    }

    [Fact]
    public void TheLeaderboardShowsTheServersRowsAndYoursInBoldElseAnErrorWithItsButtonToTheMenu() {
        MenuTests.NewPlayer();
        // The id_utente stored by NewPlayer's registration is passed back to scene 4 so the board
        // can pick out the player's row.
        int id = PlayerPrefs.GetInt("id_utente");
        Begin(4, ("id_utente", id));
        // Rows are read only once no waiting-window line remains in the shown text.
        Until(() => !Driver.Show().Contains("window: "));
        UtenteClassifica[] righe = UnityEngine.Object.FindObjectsOfType<UtenteClassifica>();
        Assert.Contains(righe, r => r.Posizione.text == "1");
        // The player's own row is the only one with font size 125; Single fails if no row or
        // several rows match.
        UtenteClassifica mia = righe.Single(r => r.User.fontSize == 125);
        Assert.Equal(FontStyle.Bold, mia.User.fontStyle);
        Assert.Equal("Anna", mia.User.text);
        Assert.NotEqual("", mia.Posizione.text);
        ServerDown();
        Begin(4);
        // The \\n is a literal backslash and n in the shown label. The error screen's Menù
        // Iniziale button must lead back to scene 2.
        Until(() => Driver.Show().Contains("label: Impossibile stabilire \\nuna connessione"));
        Driver.Press("Menù Iniziale");
        Until(() => Application.loadedLevel == 2);
    }

    [Fact]
    public void SharingTheAppPostsItsLinkGivesExperienceAndShowsAMessageAClickHides() {
        NewFacebookAccount();
        Begin(2);
        // Posts is counted before the click, so exactly one new post is checked, and it goes to
        // me/feed.
        int posts = FB.Posts.Count;
        Click("CondividiApp");
        Until(() => Active("condivisoOk"));
        Assert.Equal(posts + 1, FB.Posts.Count);
        Assert.Equal("me/feed", FB.Posts.Last().query);
        // Written as 1000 + 100: the share adds 100 to a base of 1000.
        Assert.Equal(1000 + 100, PlayerPrefs.GetInt("esperienza"));
        Click("condivisoOk");
        Assert.False(Active("condivisoOk"));
    }

    [Fact]
    public void TrophiesCountTheExperienceUpShowTheirProgressAndOpenAndCloseTheirBox() {
        // The 1.5 second wait lets the points text count up to the stored 750.
        Begin(5, ("esperienza", 750), ("trofeo_0", 40), ("trofeo_1", 100));
        Driver.Wait(1.5f);
        Assert.Equal("750", Find("punti").GetComponent<TextMesh>().text);
        Assert.Contains("Impresa/sprite: trofeo1", Driver.Show());
        Click("Impresa");
        Driver.Wait(1f);
        string show = Driver.Show();
        foreach (string riga in new[] { "nome: \"IMPRESA DI PULIZIE\"", "descrizione1: \"Fai quattro burraco puliti in una\"", "descrizione2: \"sola partita\"", "stato: \"Completato\"", "percentuale: \"100%\"" })
            Assert.Contains("BoxInfoTrofeo/" + riga, show);
        // Impresa, at 100, shows Completato and 100%, while Campione shows 40%, so trofeo_1 backs
        // Impresa and trofeo_0 backs Campione.
        Click("Campione");
        Driver.Wait(1f);
        Assert.Contains("BoxInfoTrofeo/percentuale: \"40%\"", Driver.Show());
        Click("ChiudiTrofeo");
        Driver.Wait(1f);
        // Closing the box removes its lines from Show; Escape then leaves for the menu scene.
        Assert.DoesNotContain("BoxInfoTrofeo/stato", Driver.Show());
        Driver.Key("escape");
        Until(() => Application.loadedLevel == 2);
    }

    [Fact]
    public void StarsAreBoughtWithEnoughExperienceNotWithUnpaidMoneyThenAppliedAndOpened() {
        MenuTests.NewPlayer();
        // 600 experience: star 10, priced 3000, shows its disabled button, while star 0 can be
        // bought.
        Begin(5, ("id_utente", PlayerPrefs.GetInt("id_utente")), ("esperienza", 600));
        Click("Stella10");
        Driver.Wait(1f);
        Assert.Contains("BoxAcquistoStella/Esperienza: bottone3000no", Driver.Show());
        Click("Esperienza");
        Click("Stella0");
        Driver.Wait(1f);
        Assert.Contains("BoxAcquistoStella/Mezzo: bottone100M", Driver.Show());
        // Paying in euro records exactly one PurchaseNotPaid error from Unibiller and buys
        // nothing, so stelle_comprate stays empty.
        Click("Euro", "Mezzo");
        Assert.Equal(UnibillError.PurchaseNotPaid, Unibiller.Errors.Single());
        Assert.Equal("", PlayerPrefs.GetString("stelle_comprate"));
        Click("Esperienza");
        // Paying with experience stores star 0 and leaves 100, so star 0 cost 600 - 100 = 500.
        Assert.Equal("0", PlayerPrefs.GetString("stelle_comprate"));
        Assert.Equal(100, PlayerPrefs.GetInt("esperienza"));
        // A bought star's action reads cambia. One click applies it (stella_applicata 0) and turns
        // the action to attivo; a click on the active star opens BoxInfoAttivo.
        Assert.Contains("Stella0/azione: cambia", Driver.Show());
        Click("Stella0");
        Assert.Equal(0, PlayerPrefs.GetInt("stella_applicata"));
        Assert.Contains("Stella0/azione: attivo", Driver.Show());
        Click("Stella0");
        Driver.Wait(1f);
        Assert.True(Active("BoxInfoAttivo"));
    }

    [Fact]
    public void TheFormsMarkWrongFieldsRegisterWithFiveHundredExperienceAndLogIn() {
        string email = Guid.NewGuid().ToString("N") + "@example.com";
        Begin(6);
        // An empty submission marks Nome with the error sprite.
        Click("Registrami");
        Assert.Contains("Registrazione/Nome: textInputErrore", Driver.Show());
        // On a day-first device, as the Italian one: born on the 20th of May.
        CultureInfo cultura = CultureInfo.CurrentCulture;
        // With it-IT, the typed 20 and 5 read as day 20, month 5. The previous culture is set back
        // once the alert shows.
        CultureInfo.CurrentCulture = new CultureInfo("it-IT");
        // Eight texts: name, surname, day, month, year, email, password and its confirmation, in
        // tab order.
        Fill("Nome", "Anna", "Verdi", "20", "5", "1990", email, "segreta", "segreta");
        Assert.Contains("Registrazione/Email/testo: \"" + email + "\"", Driver.Show());
        Click("Registrami");
        Until(() => Active("alertOkRegistrazione"));
        CultureInfo.CurrentCulture = cultura;
        // Registering with a password grants 500, while the Facebook path below grants 1000.
        Assert.Equal(500, PlayerPrefs.GetInt("esperienza"));
        Begin(6);
        Fill("Accesso/Email", email, "sbagliata");
        Click("Login");
        Until(() => Active("alertNoLogin"));
        Begin(6);
        Fill("Accesso/Email", email, "segreta");
        Click("Login");
        Until(() => Active("alertOkLogin"));
        // The greeting is Benvenuto followed by the part of the email before @.
        Assert.Equal("Benvenuto " + email.Split('@')[0], Find("testoLogin").GetComponent<TextMesh>().text);
        // No server: each form ends on its alert, not on the waiting window.
        ServerDown();
        Begin(6);
        Fill("Accesso/Email", email, "segreta");
        Click("Login");
        Until(() => Active("alertNoLogin"));
        // Registration is filled on the same scene load, right after the failed login, with a
        // different email (n prefixed), and must end on alertRegistrato.
        Fill("Nome", "Anna", "Verdi", "5", "1", "1990", "n" + email, "segreta", "segreta");
        Click("Registrami");
        Until(() => Active("alertRegistrato"));
    }

    [Fact]
    public void FacebookRegistersTheAccountTheFirstTimeWithAThousandExperienceThenLogsIn() {
        // The first sign-in registers with 1000 experience; the second, for the same profile, logs
        // in, stores the profile's email and keeps 1000.
        string email = NewFacebookAccount();
        Begin(6);
        Click("Facebook");
        Until(() => Active("alertOkRegistrazione"));
        Assert.Equal(1000, PlayerPrefs.GetInt("esperienza"));
        Begin(6);
        Click("Facebook");
        Until(() => Active("alertOkLogin"));
        Assert.Equal(email, PlayerPrefs.GetString("email"));
        Assert.Equal(1000, PlayerPrefs.GetInt("esperienza"));
        // Two accounts that share no email register each its own.
        for (int i = 0; i < 2; i++) {
            NewFacebookAccount();
            // Each account keeps only its new id, with no email key; both must still register
            // separately.
            FB.Profile.Remove("email");
            Begin(6);
            Click("Facebook");
            Until(() => Active("alertOkRegistrazione"));
        }
    }
}
