// The Facebook hearts popup with its rows and its lobby button; the stand-in holds two friends and a heart from one.
using System;
using Facebook.Unity;
using UnityEngine;

public static class FacebookScene {
    public static void Build(GameObject managers, Transform ui, Transform lobby) {
        FacebookHost.Clear();
        FacebookHost.AddFriend("1001", "Minji", new Texture2D(50, 50) { name = "minji.jpg" });
        FacebookHost.AddFriend("1002", "Junho", new Texture2D(50, 50) { name = "junho.jpg" });
        // The request is dated an hour before now in UTC and comes from friend 1001. Its data is
        // "heart", the only kind FaceBookManager keeps when it reads app requests.
        FacebookHost.AddAppRequest("1001", "heart", DateTime.UtcNow.AddHours(-1));

        UIFacebookFriends fb = Scene.Add<UIFacebookFriends>("Facebook", ui);
        fb._popup = Scene.Obj("Popup", fb.transform, false);
        Transform popup = fb._popup.transform;
        fb._title = Scene.Label("Title", popup, "Hearts");
        fb._loginObj = Scene.Obj("Login", popup);
        // Login goes to the managers object, not the popup; FaceBookManager's ClickLogin takes the
        // string parameter such a message carries.
        Scene.Label("Label", Scene.Button("Login", fb._loginObj.transform, managers, "ClickLogin").transform, "Log in with Facebook");
        fb._loggedinObj = Scene.Obj("LoggedIn", popup);
        Transform inside = fb._loggedinObj.transform;
        string[] tabs = { "Received", "Ask", "Send" };
        fb._tabBtns = new UISprite[3];
        fb._tabLabels = new UILabel[3];
        // Tab i is Received, Ask or Send for i 0, 1, 2. The index is ClickTab's parameter and the
        // position in both tab arrays.
        for (int i = 0; i < 3; i++) {
            UIButtonClick tab = Scene.Button("Tab" + i, inside, fb.gameObject, "ClickTab", i.ToString());
            // The tab's sprite goes on the button object itself, next to its UIButtonClick.
            fb._tabBtns[i] = tab.gameObject.AddComponent<UISprite>();
            fb._tabLabels[i] = Scene.Label("Label", tab.transform, tabs[i]);
        }
        fb._noActionLabel = Scene.Label("NoAction", inside);
        fb._listView = Scene.Add<CUIListView>("List", inside);
        // The list view shows one friend per row, so four rows are the most on screen at once.
        for (int i = 0; i < 4; i++) {
            FacebookFriendItem row = Scene.Add<FacebookFriendItem>("Row" + i, fb._listView.transform);
            // _checkObj is the mark label's object, not the Check button; clicks on the button
            // send ClickCheck to the row.
            row._checkObj = Scene.Label("Mark", Scene.Button("Check", row.transform, row.gameObject, "ClickCheck").transform, "[v]").gameObject;
            row._nameLabel = Scene.Label("Name", row.transform);
            row._picture = Scene.Add<UITexture>("Picture", row.transform);
        }
        fb._okBtn = Scene.Button("Ok", inside, fb.gameObject, "ClickOkBtn");
        fb._okBtnSpr = fb._okBtn.gameObject.AddComponent<UISprite>();
        Scene.Label("Label", fb._okBtn.transform, "OK");
        Scene.Button("Close", popup, fb.gameObject, "Close");
        // The lobby's Facebook button sends Open to the popup's object.
        Scene.Button("Facebook", lobby, fb.gameObject, "Open");
    }
}
