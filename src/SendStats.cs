/*
 * Posts one report at start: a coroutine sends StoredData.uid, the platform, GestionJeu.niveau,
 * StoredData.version and the system language as a form to a PHP page on
 * GestionInternet.adresseServeur, and the reply is never read.
 */
using UnityEngine;
using System.Collections;

public class SendStats : MonoBehaviour
{
    void Start()
    {
        Debug.Log("SendStats");
        StartCoroutine("playOrcWar");
    }

    IEnumerator playOrcWar()
    {
        // tick, a random 0 to 99999, makes the URL differ between requests.
        string PostInfoUrl = "http://" + GestionInternet.adresseServeur + "/Orcwar/playOrcWar.php?&tick=" + Random.Range(0, 100000);

        WWWForm form = new WWWForm();
        form.AddField("uid", StoredData.uid);
        form.AddField("platform", Application.platform.ToString());
        form.AddField("niveau", GestionJeu.niveau);
        form.AddField("version", StoredData.version);
        form.AddField("language", Application.systemLanguage.ToString());


        WWW www = new WWW(PostInfoUrl, form);
        yield return www;
    }
}
