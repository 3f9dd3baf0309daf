/*
 * Builds both scenes in code: Start registers a builder for each scene index and loads scene 0.
 * Each builder first makes a fresh inactive holder and then creates its prefabs under it with
 * Make. Make adds the component, runs a setup step, fills empty reference fields with named
 * children and then runs an arrange step. The loader object is made outside the holder and
 * receives each prefab in its fields. Wire attaches click handlers and moves labels inside
 * buttons, which lets Commands.Click find a button by its visible text and lets Screen print that
 * text inside the button's bracket.
 */
using System;
using System.Reflection;
using GameUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GamePlayer
{
    /// <summary>
    /// The game's two scenes, built in code as the Unity player would load them: scene 0 holds the
    /// EntryLoader with the managers' and the entry screen's prefabs, scene 1 the GameLoader with
    /// the rest. Prefabs wait under an inactive holder, so that only their clones come alive.
    /// </summary>
    public static class Scenes
    {
        // Canvas layers, drawn in this order: a later layer lies on top.
        const int Background = 0, Screens = 1, Bars = 2, Blocker = 3, Story = 4, Panels = 5, PopUp = 6, Fade = 7, Entry = 8;

        /// <summary>
        /// Holder for the scene being built; each builder replaces it first, and Prefab parents
        /// into whatever it holds, so within a builder Make must not run before Holder.
        /// </summary>
        static Transform prefabs;

        public static void Start()
        {
            // Both builders are registered before the load, which asks for scene 0 by index.
            Engine.RegisterScene(0, BuildEntryScene);
            Engine.RegisterScene(1, BuildGameScene);
            SceneManager.LoadScene(0);
        }

        static void BuildEntryScene()
        {
            prefabs = Holder();
            var loader = new GameObject("EntryLoader").AddComponent<EntryLoader>();
            // The Camera is added during setup, before the auto-fill, and takes its orthographic
            // size from the CameraControl's zoomMin.
            loader.cameraControl = Make<CameraControl>("CameraControl", c => c.gameObject.AddComponent<Camera>().orthographicSize = c.zoomMin).gameObject;
            loader.localizationManager = Make<LocalizationManager>("LocalizationManager").gameObject;
            loader.canvasList = Make<CanvasList>("Canvas", c =>
            {
                ((RectTransform)c.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
                // Nine layers, Layer0 to Layer8, one for each constant above, each stretched to
                // fill the canvas with top 0; the canvasIndex values set below are these layer
                // numbers.
                c.contaniners = new RectTransform[Entry + 1];
                for (int i = 0; i < c.contaniners.Length; i++)
                    c.contaniners[i] = Stretch(Child(c, "Layer" + i), 0);
            }).gameObject;
            loader.entryUI = Make<EntryUI>("EntryUI", c => c.canvasIndex = Entry).gameObject;
            loader.soundManager = Make<SoundManager>("SoundManager", c =>
            {
                c.backgorundSource = Child(c, "Music").gameObject.AddComponent<AudioSource>();
                c.efxSources = new[] { Child(c, "Effect1").gameObject.AddComponent<AudioSource>(), Child(c, "Effect2").gameObject.AddComponent<AudioSource>() };
                // One clip for each enum member, named after it; background clips last 120 seconds
                // and effect clips half a second.
                c.backgroundClips = Array.ConvertAll(Enum.GetNames(typeof(SoundManager.BackgroundType)), n => new AudioClip { name = n, length = 120 });
                c.efxClips = Array.ConvertAll(Enum.GetNames(typeof(SoundManager.EfxType)), n => new AudioClip { name = n, length = 0.5f });
            }).gameObject;
            loader.adsManager = Make<AdsManager>("AdsManager").gameObject;
        }

        static void BuildGameScene()
        {
            prefabs = Holder();
            var loader = new GameObject("GameLoader").AddComponent<GameLoader>();
            // Created directly in the scene, not under the holder, so it is active from the start;
            // the loader gets no reference to it.
            new GameObject("SituationUI", typeof(RectTransform)).AddComponent<SituationUI>();

            loader.hardwareButtonManager = Make<HardwareButtonManager>("HardwareButtonManager").gameObject;
            loader.backgroundUI = Make<BackgroundUI>("BackgroundUI", c => c.canvasIndex = Background).gameObject;

            TitleUI title = Make<TitleUI>("TitleUI", c => c.canvasIndex = Screens);
            // The start button is a new child named "start", and gameStartText is moved into it as
            // its label.
            Wire(NewButton(title, "start"), title.startButtonEvent, title.gameStartText);
            loader.titleUI = title.gameObject;

            TopBarUI topBar = Make<TopBarUI>("TopBarUI", c => c.canvasIndex = Bars);
            // The top bar buttons get no label here, so in this code they can be clicked only by
            // object name.
            Wire(topBar.twitterButton, topBar.twitterButtonEvent);
            Wire(topBar.homeButton, topBar.homeButtonEvent);
            Wire(topBar.achivementButton, topBar.achivementButtonEvent);
            Wire(topBar.settingButton, topBar.settingsButtonEvent);
            loader.topBarUI = topBar.gameObject;

            PopUpUI popUp = Make<PopUpUI>("PopUpUI", c => c.canvasIndex = PopUp);
            Wire(popUp.okButton, popUp.OkButtonEvent, popUp.okText);
            loader.popUpUI = popUp.gameObject;

            SettingUI setting = Make<SettingUI>("SettingUI", c =>
            {
                c.canvasIndex = Panels;
                c.onButtonSprite = new Sprite { name = "on" };
                c.offButtonSprite = new Sprite { name = "off" };
            });
            // The six toggles are images made clickable by a Button on the same object, so the
            // button carries the image's field name and its on or off sprite shows in Screen's
            // bracket.
            Wire(Pressable(setting.BGMOnImage), setting.BGMOnButtonEvent, setting.BGMOntext);
            Wire(Pressable(setting.BGMOffImage), setting.BGMOffButtonEvent, setting.BGMOffText);
            Wire(Pressable(setting.SFXOnImage), setting.SFXOnButtonEvent, setting.SFXOnText);
            Wire(Pressable(setting.SFXOffImage), setting.SFXOffButtonEvent, setting.SFXOffText);
            Wire(Pressable(setting.vibrationOnImage), setting.VibrationOnButtonEvent, setting.vibrationOnText);
            Wire(Pressable(setting.vibrationOffImage), setting.VibrationOffButtonEvent, setting.vibrationoffText);
            Wire(setting.englishButton, setting.englishButtonEvent, setting.englishText);
            Wire(setting.koreanButton, setting.koreanButtonEvent, setting.koreanText);
            Wire(NewButton(setting, "credits"), setting.creditsButtonEvent, setting.creditsText);
            Wire(NewButton(setting, "rateUs"), setting.rateUsButtonEvent, setting.rateUsText);
            Wire(NewButton(setting, "exit"), setting.exitButtonEvent);
            loader.settingUI = setting.gameObject;

            loader.stageSelectUI = Make<StageSelectUI>("StageSelectUI", c =>
            {
                c.canvasIndex = Screens;
                // Values set in setup are kept: the auto-fill touches only fields still null, and
                // never ints, arrays or vectors.
                c.stageCount = 3;
                c.advertiseStages = new[] { 2 };
                c.buttonStartPosition = new Vector2(-360, 600);
                c.buttonXInterval = 180;
                c.buttonNewLineCount = 4;
                c.buttonLineInterval = 200;
                // Setup points rectTransform at the button's own transform, so the auto-fill
                // leaves that field alone instead of making a child; arrange runs after the
                // auto-fill has created checkImage, stageText and stageButton.
                c.stageSelectButton = Make<StageSelectButtonUI>("StageSelectButtonUI", b => b.rectTransform = (RectTransform)b.transform, b =>
                {
                    b.checkImage.sprite = new Sprite { name = "check" };
                    Nest(b.stageText, b.stageButton);
                }).gameObject;
            }).gameObject;

            CreditsUI credits = Make<CreditsUI>("CreditsUI", c => c.canvasIndex = Panels);
            Wire(NewButton(credits, "exit"), credits.exitButtonEvent);
            loader.creditsUI = credits.gameObject;

            loader.localizationBlockerUI = Make<LocalizationBlockerUI>("LocalizationBlockerUI", c => c.canvasIndex = Fade).gameObject;
            loader.gameData = Make<GameData>("GameData", c =>
            {
                // Situation prefabs are bare objects placed under the holder, without a
                // RectTransform.
                c.situationPrefabList = Array.ConvertAll(new[] { "situation_office", "situation_meeting", "situation_home" }, n => Prefab(new GameObject(n)));
                c.profileImageList = Array.ConvertAll(new[] { "profile_me", "profile_boss", "profile_friend" }, n => new Sprite { name = n });
            }).gameObject;
            loader.stageManager = Make<StageManager>("StageManager").gameObject;

            // arrange nests alertText under alertIcon; both exist only once the auto-fill has run.
            MessengerButtonUI messengerButton = Make<MessengerButtonUI>("MessengerButtonUI", c => c.canvasIndex = Screens, c => Nest(c.alertText, c.alertIcon.transform));
            Wire(messengerButton.messengerButton, messengerButton.messengerButtonEvent);
            loader.messengerButtonUI = messengerButton.gameObject;

            MessengerTopBarUI messengerTopBar = Make<MessengerTopBarUI>("MessengerTopBarUI", c => c.canvasIndex = Bars);
            Wire(messengerTopBar.backButton, messengerTopBar.backButtonEvent);
            Wire(messengerTopBar.exitButton, messengerTopBar.exitButtonEvent);
            loader.messengerTopBarUI = messengerTopBar.gameObject;

            loader.chatRoomListUI = Make<ChatRoomListUI>("ChatRoomListUI", c =>
            {
                c.canvasIndex = Screens;
                c.chatRoomPoolSize = 5;
                c.moveSepeed = UnityEngine.Screen.height;
                // Top 150 leaves a 150-unit strip above the list, with the rest of the layer
                // filled.
                Stretch((RectTransform)c.transform, 150);
                // Each room is 150 high and full screen wide; its roomName text goes inside
                // chatRoomButton, so a room can be clicked by its name.
                c.chatRoomUI = Make<ChatRoomUI>("ChatRoomUI", r => Sized(r, 150), r =>
                {
                    Nest(r.roomName, r.chatRoomButton);
                    Nest(r.alertCountText, r.alertImage);
                }).gameObject;
            }).gameObject;

            // arrange puts the Image on moreImage, the GameObject the auto-fill made, so its
            // sprite shows as (more) in Screen.
            loader.chatListUI = Make<ChatListUI>("ChatListUI", c =>
            {
                c.canvasIndex = Screens;
                c.myUserId = "USER_ME";
                c.moveSepeed = UnityEngine.Screen.height;
                Stretch((RectTransform)c.transform, 150);
                // Three bubble heights, 150, 250 and 350, for each side, with eight of each
                // pooled, 48 in all.
                c.chatOtherSmallUI = Bubble<ChatOtherUI>("ChatOtherSmall", 150);
                c.chatOtherMidUI = Bubble<ChatOtherUI>("ChatOtherMid", 250);
                c.chatOtherBigUI = Bubble<ChatOtherUI>("ChatOtherBig", 350);
                c.chatMeSmallUI = Bubble<ChatMeUI>("ChatMeSmall", 150);
                c.chatMeMidUI = Bubble<ChatMeUI>("ChatMeMid", 250);
                c.chatMeBigUI = Bubble<ChatMeUI>("ChatMeBig", 350);
                c.chatOtherSmallPoolSize = c.chatOtherMidPoolSize = c.chatOtherBigPoolSize = 8;
                c.chatMeSmallPoolSize = c.chatMeMidPoolSize = c.chatMeBigPoolSize = 8;
            }, c => c.moreImage.AddComponent<Image>().sprite = new Sprite { name = "more" }).gameObject;

            SelectResponseUI selectResponse = Make<SelectResponseUI>("SelectResponseUI", c =>
            {
                c.canvasIndex = Screens;
                Sized(c, 450);
                // The arrays are made in setup with three null slots each; the auto-fill skips
                // arrays, so the loop below fills them.
                c.selectTextList = new Text[3];
                c.selectButtonList = new Button[3];
            });
            // These handlers line up by index with choice1 to choice3.
            UnityAction[] responses = { selectResponse.ReseponseButtonEvent1, selectResponse.ReseponseButtonEvent2, selectResponse.ReseponseButtonEvent3 };
            for (int i = 0; i < 3; i++)
            {
                selectResponse.selectButtonList[i] = NewButton(selectResponse, "choice" + (i + 1));
                // Each text is first made a child of the SelectResponseUI itself, all three named
                // "text", and Wire then moves it into its choice button.
                selectResponse.selectTextList[i] = Child(selectResponse, "text").gameObject.AddComponent<Text>();
                Wire(selectResponse.selectButtonList[i], responses[i], selectResponse.selectTextList[i]);
            }
            loader.selectResponseUI = selectResponse.gameObject;

            loader.messengerInputBlockerUI = Make<MessengerInputBlockerUI>("MessengerInputBlockerUI", c => c.canvasIndex = Blocker).gameObject;
            loader.fadeOutFadeInUI = Make<FadeOutFadeInUI>("FadeOutFadeInUI", c =>
            {
                c.canvasIndex = Fade;
                c.fadeOutTime = c.fadeInTime = 0.5f;
                c.gameObject.AddComponent<Image>();
            }).gameObject;

            ADStageUI adStage = Make<ADStageUI>("ADStageUI", c => c.canvasIndex = Screens);
            // ADText exists only after Make's auto-fill, so its text is set here, which gives the
            // AD button the label "AD".
            adStage.ADText.text = "AD";
            Wire(NewButton(adStage, "AD"), adStage.ADButtonEvent, adStage.ADText);
            loader.adStargeUI = adStage.gameObject;

            GameOverUI gameOver = Make<GameOverUI>("GameOverUI", c =>
            {
                c.canvasIndex = Story;
                c.typingInterval = 0.1f;
                c.clearButtonSprite = new Sprite { name = "clear" };
                c.overButtonSprite = new Sprite { name = "over" };
            });
            Wire(gameOver.ADButton, gameOver.ADButtonEvent, gameOver.ADText);
            Wire(gameOver.stageButton, gameOver.StageButtonEvent, gameOver.stageText);
            Wire(gameOver.restartButton, gameOver.RestartButtonEvent, gameOver.restartText);
            Wire(gameOver.nextButton, gameOver.NextButtonEvent, gameOver.nextText);
            Wire(gameOver.skipButton, gameOver.SkipButtonEvent);
            // After this, stageButton holds both stageText and this image, so its bracket shows
            // the label and the image's sprite when it has one.
            Nest(gameOver.stageSelectButtonImage, gameOver.stageButton);
            loader.gameOverUI = gameOver.gameObject;

            OpeningUI opening = Make<OpeningUI>("OpeningUI", c => c.canvasIndex = Story);
            Wire(opening.skipButton, opening.SkipButtonEvent);
            loader.openingUI = opening.gameObject;
        }

        /// <summary>
        /// A prefab: the object with its component, set up, then a child named after each Text,
        /// Image, Button, GameObject or RectTransform field that is still empty.
        /// </summary>
        static T Make<T>(string name, Action<T> setup = null, Action<T> arrange = null) where T : Component
        {
            // The object starts under the inactive holder, so the component is added while the
            // object is inactive in the hierarchy.
            T component = Prefab(new GameObject(name, typeof(RectTransform))).AddComponent<T>();
            if (setup != null) setup(component);
            // Public instance fields only; properties and non-public fields are left as they are.
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // The is-null test checks the plain reference, so any field that setup already
                // filled is kept.
                if (!(field.GetValue(component) is null)) continue;
                // Only fields declared exactly as GameObject, RectTransform, Text, Image or Button
                // are filled, each with a child named after the field: a Button field okButton
                // becomes a child "okButton" carrying a Button.
                if (field.FieldType == typeof(GameObject)) field.SetValue(component, Child(component, field.Name).gameObject);
                else if (field.FieldType == typeof(RectTransform)) field.SetValue(component, Child(component, field.Name));
                else if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image) || field.FieldType == typeof(Button))
                    field.SetValue(component, Child(component, field.Name).gameObject.AddComponent(field.FieldType));
            }
            // arrange runs after the auto-fill, so it can move or change the children the
            // auto-fill made.
            if (arrange != null) arrange(component);
            return component;
        }

        static GameObject Bubble<T>(string name, float height) where T : Component
        {
            return Make<T>(name, c => Sized(c, height)).gameObject;
        }

        static Transform Holder()
        {
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            return holder.transform;
        }

        static GameObject Prefab(GameObject o)
        {
            // With worldPositionStays false, the object keeps its local position, rotation and
            // scale under the new parent.
            o.transform.SetParent(prefabs, false);
            return o;
        }

        static RectTransform Child(Component parent, string name)
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform, false);
            return (RectTransform)child.transform;
        }

        static Button NewButton(Component parent, string name)
        {
            return Child(parent, name).gameObject.AddComponent<Button>();
        }

        static Button Pressable(Image image)
        {
            return image.gameObject.AddComponent<Button>();
        }

        /// <summary>Wires a button to its handler as the prefab holds it; the label goes inside.</summary>
        static void Wire(Button button, UnityAction handler, Text label = null)
        {
            // In Unity, only persistent listeners are serialized, so only they carry over when a
            // prefab is instantiated; the clones keep this handler.
            button.onClick.AddPersistentListener(handler);
            // With the label inside the button, Commands.Label finds its text, so a click can name
            // the button by what it says.
            if (label != null) Nest(label, button);
        }

        static void Nest(Component child, Component parent)
        {
            child.transform.SetParent(parent.transform, false);
        }

        /// <summary>Fills the parent, less a bar of the given height at the top.</summary>
        static RectTransform Stretch(RectTransform rect, float top)
        {
            rect.anchorMin = new Vector2(0, 0);
            rect.anchorMax = new Vector2(1, 1);
            // Anchors span the whole parent and offsetMax pulls the top edge down, so top 150
            // leaves a 150-unit strip above and top 0 fills everything; offsetMin is left
            // unchanged.
            rect.offsetMax = new Vector2(0, -top);
            return rect;
        }

        static void Sized(Component c, float height)
        {
            ((RectTransform)c.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, height);
        }
    }
}
