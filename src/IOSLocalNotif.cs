/*
 * Reschedules local notifications on Awake and on every pause change. It clears pending alerts and
 * adds seven, each a fixed number of days ahead, with a translated text that has the app name
 * substituted.
 */
using UnityEngine;

public class IOSLocalNotif : MonoBehaviour 
{
    public IOSLocalNotif()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        createNotifs();
    }

    private void Awake()
    {
       createNotifs();
    }
        
    public void createNotifs()
    {
        var appName = TextManager.translate["app_name"];

        string[] textNotifs = new string[]
        {
            TextManager.translate["res_notif_1"].Replace("%1s", appName),
            TextManager.translate["res_notif_2"].Replace("%1s", appName),
            TextManager.translate["res_notif_3"].Replace("%1s", appName),
            TextManager.translate["res_notif_4"].Replace("%1s", appName)
        };

        AndroidPlugin.Alerts.clear();

        int[] nbDaysToNotif = new int[] { 1, 3, 7, 14, 21, 28, 35 };

        for (int i = 0; i < nbDaysToNotif.Length; i++)
        {
            var nbDays = nbDaysToNotif[i];
            // Texts cycle through the four entries, so the seven delays use texts 1, 2, 3, 4, 1,
            // 2, 3.
            string text = textNotifs[i % textNotifs.Length];

            // Each day counts as 23 hours here, so 3 days schedules the alert 69 hours ahead.
            AndroidPlugin.Alerts.add(AndroidPlugin.Alerts.currentTimeMillis() + nbDays * (23L * 60 * 60 * 1000), appName, text, "Notif/" + nbDays + "j");
        }
    }
}
