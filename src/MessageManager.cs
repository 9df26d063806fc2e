/*
 * Shows one-off messages by hooking into level phases. When a level starts, handlers attach to
 * user status changes and to menu entry after the login window; when it ends, both are detached. A
 * signed-in user's pending message string becomes an in-app admin news feed entry. Each economy
 * unique message is shown once as a popup, with its UID recorded in the profile first.
 */
using static Usefull;
using UnityEngine;

public class MessageManager
{
    /// <summary>
    /// Pairs a title with body text for either the popup or the news feed.
    /// </summary>
    private class TitleTextTuple
    {
        public string title;
        public string text;

        public TitleTextTuple(string title, string text)
        {
            this.title = title;
            this.text = text;
        }
    }


    // --------------------------------------------------
    // Calls
    // --------------------------------------------------
    public MessageManager()
    {
    }

    /// <summary>
    /// Only subscribes to level phases; nothing is shown until a level START attaches the inner
    /// handlers.
    /// </summary>
    public void Initialize()
    {
        InitializeUniqueMessage();
        InitializeCustomMessage();
    }


    // --------------------------------------------------
    // Base
    // --------------------------------------------------
    private void ShowMessage(TitleTextTuple titleTextTuple)
    {
        MessageWindow.MessageParams messageParams =
                new MessageWindow.MessageParams(MessageWindow.EMenuMassage.MESSAGE_CUSTOM, MessageWindow.EMessegeType.MESSAGE_INFO,
                                                titleTextTuple.title, titleTextTuple.text, 0.2f);
        ShortCalls.ShowPopup(PopupManager.EPopupType.MESSAGE_WINDOW, messageParams, false);
    }


    // --------------------------------------------------
    // Custom Message
    // --------------------------------------------------
    private void InitializeCustomMessage()
    {
        Singleton.SceneManager.OnLevelStaticManagers += CustomMessageOnLevelStaticManagers;
    }


    private void CustomMessageOnLevelStaticManagers(SceneManager.LevelStatePhase phase)
    {
        switch (phase)
        {
            // Other phases fall through, so each handler is attached at START and removed at END.
            case SceneManager.LevelStatePhase.START:
                Singleton.CloudManager.User.OnUserStatusChanged += CustomMessageOnUserStatusChanged;
                break;

            case SceneManager.LevelStatePhase.END:
                Singleton.CloudManager.User.OnUserStatusChanged -= CustomMessageOnUserStatusChanged;
                break;
        }
    }

    private void CustomMessageOnUserStatusChanged(CloudManager.LoginStateDesc status)
    {
        // Pending messages are read only on sign-in; other statuses are ignored.
        if (status.LoginStatus == CloudManager.LoginStatus.USER_SIGNED_IN)
        {
            TitleTextTuple texts = null;
            if (TryParseCustomMessage(status.PendingMessages, out texts))
            {
                // This call takes the text before the title.
                Singleton.NewsFeedManager.CreateInsideAppAdminMessage(texts.text, texts.title);
            }
        }
    }

    /// <summary>
    /// Expects exactly "title|text": "Hi|Welcome" gives title "Hi" and text "Welcome". "a|b|c"
    /// (three tokens) and a string without '|' (one token) are rejected. Empty halves such as "|x"
    /// are accepted.
    /// </summary>
    private bool TryParseCustomMessage(string encodedString, out TitleTextTuple titleTextTuple)
    {
        titleTextTuple = null;
        if (string.IsNullOrEmpty(encodedString)) return false;

        string[] tokens = encodedString.Split('|');
        if (tokens.Length != 2) return false;

        string title = tokens[0];
        string text = tokens[1];

        titleTextTuple = new TitleTextTuple(title, text);
        return true;
    }



    // --------------------------------------------------
    // Unique Message
    // --------------------------------------------------
    private void InitializeUniqueMessage()
    {
        Singleton.SceneManager.OnLevelStaticManagers += UniqueMessageOnLevelStaticManagers;
    }

    private void UniqueMessageOnLevelStaticManagers(SceneManager.LevelStatePhase phase)
    {
        switch (phase)
        {
            case SceneManager.LevelStatePhase.START:
                // When Popups is null, no handler is attached, so no unique messages appear for
                // that level.
                if (Singleton.MenuManager.Popups != null)
                {
                    Singleton.MenuManager.Popups.OnMenuEnterAfterLoginWindow += OnMenuEnterAfterLoginWindow;
                }
                break;

            case SceneManager.LevelStatePhase.END:
                if (Singleton.MenuManager.Popups != null)
                {
                    Singleton.MenuManager.Popups.OnMenuEnterAfterLoginWindow -= OnMenuEnterAfterLoginWindow;
                }
                break;
        }
    }

    private void OnMenuEnterAfterLoginWindow()
    {
        foreach (PriceBonusData priceBonusData in Singleton.DataManager.Economy.UniqueMessages.PriceBonusDataList)
        {
            // Entries without a UID cannot be tracked as seen, so they are never shown.
            if (string.IsNullOrEmpty(priceBonusData.UID)) continue;

            if (Singleton.DataManager.ProfileManager.Viewer.IsUniqueMessageUnlocked(priceBonusData.UID)) continue;

			// Unlocking before showing means the UID check skips this message on every later menu
			// entry.
			Singleton.DataManager.ProfileManager.Writer.UnlockUniqueMessage(priceBonusData.UID);

            ShowMessage(new TitleTextTuple(priceBonusData.Name, priceBonusData.Desc));
        }
    }
}
