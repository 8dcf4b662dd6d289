/*
 * Builds scene 0. The manager objects come first, each given its endpoints by appending a name to
 * the base URL, followed by a disclaimer canvas whose three buttons call the disclaimer component.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
    // Scene 0: the disclaimer, and the managers that live across scenes.
    public static class Scene0
    {
        public static void Build(string server)
        {
            Add<PersistantManager>("PersistantManager");

            challengeManager cm = Add<challengeManager>("challengeManager");
            // The server URL already ends in a slash because Host adds one, so "srv/" becomes
            // "srv/ch1".
            cm.ch1PHP = server + "ch1";
            cm.ch2PHP = server + "ch2";
            cm.ch3PHP = server + "ch3";
            cm.ch4PHP = server + "ch4";
            cm.referPHP = server + "refer";
            cm.winnerURL = server + "winners";

            UserManager um = Add<UserManager>("UserManager");
            um.createUserURL = server + "createUser";
            um.checkUserURL = server + "checkUser";
            um.GetAmountURL = server + "getAmount";
            um.updateDetailsURL = server + "updateDetails";
            um.GetChallengesURL = server + "getChallenges";
            // The user manager gets the challenge-button prefab built below rather than an object
            // in the scene.
            um.chButton = ChallengeButtonPrefab();

            Add<PlayServicesManager>("PlayServicesManager");
            Add<AdmobManager>("AdmobManager");
            Add<RateMyAppAdvanced>("RateMyAppAdvanced");

            disclaimer d = Add<disclaimer>("Disclaimer");
            Transform canvas = Obj("Disclaimer Canvas").transform;
            Label("Disclaimer Title", canvas, "Disclaimer");
            Label("Disclaimer Message", canvas, "Prize challenges are games of skill. Read the privacy policy and the terms before you go on.");
            Button("Accept", canvas, "ACCEPT", d.goToMenu);
            Button("Privacy Policy", canvas, "PRIVACY POLICY", d.openPrivacyPoilicy);
            Button("Terms", canvas, "TERMS", d.openTerms);
        }

        // A challenge's button in the list: its heading, and its drop-down with the rules.
        static GameObject ChallengeButtonPrefab()
        {
            // This is built from Engine.Prefab rather than Obj. Its children are the heading
            // button and a details button, whose label holds the rules.
            GameObject prefab = Engine.Prefab("Challenge");
            challengeButton cb = prefab.AddComponent<challengeButton>();
            Button("Challenge Heading", prefab.transform, "", cb.ClickDropDown);
            // The details button starts inactive, so only the heading shows until something turns
            // the details on. Its click goes to ClickChallenge, while the heading's click goes to
            // ClickDropDown.
            Transform details = Button("Challenge Details", prefab.transform, "", cb.ClickChallenge, false).transform;
            Label("Challenge Rules", details);
            return prefab;
        }
    }
}
