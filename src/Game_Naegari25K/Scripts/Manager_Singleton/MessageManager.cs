/*
 * The language is chosen once in Awake: a Korean system language selects the kor column and any
 * other language selects eng. GetMessage builds a query for the id and returns that column of the
 * first matching row.
 */
using System.Text;
using UnityEngine;

// the texts of the message table in the player's language
public class MessageManager : SingletonMonoBehaviour<MessageManager> {
    public LANGUAGE _language { get; private set; }

    private StringBuilder _sb = new StringBuilder();

    protected override void Awake() {
        base.Awake();
        _language = Application.systemLanguage == SystemLanguage.Korean ? LANGUAGE.KOR : LANGUAGE.ENG;
    }

    public string GetMessage(int id) {
        _sb.Length = 0;
        // An id with no row makes [0] throw ArgumentOutOfRangeException. If ids repeat, the first
        // row in file order wins.
        return SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from message where id = {0}", id).ToString())[0][_language == LANGUAGE.KOR ? "kor" : "eng"].ToString();
    }
}
