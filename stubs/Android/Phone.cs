// Stand-in for the phone's Java side (the game's Android activity, its billing service and the exchange-code server).
// It answers through UnitySendMessage; what the phone would show is recorded as host events.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public class Phone
    {
        public static Phone activity = new Phone();

        // The exchange server's codes: coins,intents for each.
        static Dictionary<string, string> codes = new Dictionary<string, string> { { "TRAIN2026", "5000,5" }, { "MELROTIA", "20000,10" } };

        static bool payNext;
        static string dialog, dialogCallback;

        // Billing answers unpaid; only a test's own call makes the next order answer paid.
        public static void payNextOrder() { payNext = true; }

        public static void reset() { payNext = false; dialog = null; }

        // The host's `type`: the text entered in the open dialog.
        public static void type(string text)
        {
            if (dialog == null) { Engine.record("no dialog is open"); return; }
            string answer = text;
            if (dialog == "exchange code") { if (!codes.TryGetValue(text, out answer)) answer = "0"; }
            dialog = null;
            UnitySendMessage("AndroidManager", dialogCallback, answer);
        }

        static void UnitySendMessage(string objectName, string method, string value)
        {
            GameObject target = GameObject.Find(objectName);
            if (target != null) target.SendMessage(method, value);
        }

        void order(int product, string callback)
        {
            string answer = payNext ? "STATE_COMPLETE_OK" : "STATE_COMPLETE_FAIL";
            payNext = false;
            Engine.record("billing order" + product + ": " + answer);
            UnitySendMessage("AndroidManager", callback, answer);
        }

        public void order0(string callback) { order(0, callback); }
        public void order1(string callback) { order(1, callback); }
        public void order2(string callback) { order(2, callback); }
        public void order3(string callback) { order(3, callback); }
        public void order4(string callback) { order(4, callback); }
        public void order5(string callback) { order(5, callback); }
        public void order6(string callback) { order(6, callback); }
        public void order7(string callback) { order(7, callback); }
        public void order8(string callback) { order(8, callback); }
        public void order9(string callback) { order(9, callback); }

        public void showSubmitPlayerNameAlert(string callback) { open("player name", callback); }
        public void showExchangeCodeAlert(string callback) { open("exchange code", callback); }

        void open(string kind, string callback)
        {
            dialog = kind; dialogCallback = callback;
            Engine.record("dialog " + kind);
        }

        public void showToast(string text) { Engine.record("toast " + text); }
        public void shareWX(string arg) { Engine.record("share"); }
        public void showWaitView(string arg) { Engine.record("wait view shown"); }
        public void closeWaitView(string arg) { Engine.record("wait view closed"); }
        public void callPhone(string number) { Engine.record("call " + number); }
        public void init(string arg) { Engine.record("init"); }
    }
}
