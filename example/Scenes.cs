// The engine's part of the start: the three scenes the scripts load, wired as the scene files would
// wire them, the hero's animator controller, and the prefabs and blank placeholders the scripts
// instantiate or load by name (the art itself is not here).
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        // Seven trail names times two sides give fourteen resources; for example S_attack_01 with
        // _R is registered at "Effect_Musa_Attack/guide_trail_S_attack_01_R".
        foreach (string trail in new[] { "S_attack_01", "S_attack_02", "S_attack_03", "S_attack_04", "S_attack_05", "K_attack_01", "K_attack_02" })
            foreach (string side in new[] { "_R", "_L" })
                Resource("Effect_Musa_Attack/guide_trail_" + trail + side, Engine.Prefab(new GameObject(trail + side)));
        // K_attack_03 has no side suffix, so it is registered once, outside the loop.
        Resource("Effect_Musa_Attack/guide_trail_K_attack_03", Engine.Prefab(new GameObject("K_attack_03")));
        Resource("Effect/guide_trail", Engine.Prefab(new GameObject("guide_trail")));
        Resource("Black_Texture", new Texture { name = "Black_Texture" });
        Resource("Skull_Hit", new Texture { name = "Skull_Hit" });

        // The score-number prefab carries an Animation and a ScoreNumberUI. The UI's label sits on
        // a child object also named ScoreNumber, and the prefab is loaded by path as
        // "Effect_UI/02_ScoreNumber".
        GameObject scoreNumber = Engine.Prefab(new GameObject("ScoreNumber"));
        scoreNumber.AddComponent<Animation>();
        scoreNumber.AddComponent<ScoreNumberUI>()._label = Add<UILabel>("ScoreNumber", scoreNumber);
        Resource("Effect_UI/02_ScoreNumber", scoreNumber);

        // Each scene name maps to a builder method below. Program loads scIntro itself; the other
        // two are loaded by name from the scripts.
        Engine.RegisterScene("scIntro", Intro);
        Engine.RegisterScene("scLobby", Lobby);
        Engine.RegisterScene("newPublicMain", Game);
    }

    static void Resource(string path, Object obj) => Engine.RegisterResource(path, obj);

    /// <summary>
    /// The parent is set before SetActive. A node made with active false is not active in the
    /// hierarchy, so the screen command skips every label and sprite under it until a script
    /// activates it.
    /// </summary>
    static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes a new node holding one component and returns that component; the caller reaches the
    /// object through .gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Node(name, parent, active).AddComponent<T>();

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    // an NGUI button: its background sprite on the button's own object
    static GameObject Sprite(string name, GameObject parent, string spriteName, bool active = true)
    {
        UISprite sprite = Add<UISprite>(name, parent, active);
        sprite.spriteName = spriteName;
        // Returns the object rather than the sprite, because the UiMgr button fields it fills take
        // GameObjects.
        return sprite.gameObject;
    }

    /// <summary>
    /// A clip with only a name set; no sound data is attached.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void Intro()
    {
        IntroManager intro = Add<IntroManager>("IntroManager");
        // The intro view is a UITexture on a child of the IntroManager object.
        intro.IntroView_ = Add<UITexture>("IntroView", intro.gameObject).gameObject;
    }

    static void Lobby()
    {
        // Everything in the lobby hangs under UIMgr, so one inactive parent would hide its labels
        // from the screen command.
        GameObject root = Node("UIMgr");
        UiMgr ui = root.AddComponent<UiMgr>();
        ui.lbHighScore = Label("HighScore", root);
        ui.Button_RemoveAd_ = Sprite("RemoveAdButton", root, "btn_removead");
        ui.Button_RestoreItem_ = Sprite("RestoreItemButton", root, "btn_restore");
        ui.ReviewButton_ = Sprite("ReviewButton", root, "btn_review");
        Label("ReviewLabel", ui.ReviewButton_, "Write a Review. You Will Get [FFBB00]2,000 [ffffff]Coin!!!!");
        // The direct-video button and its particle both start inactive.
        ui.Button_DirectVideo_ = Sprite("DirectVideoButton", root, "btn_directvideo", false);
        ui.Particle_DirectVideo_ = Sprite("DirectVideoParticle", root, "particle", false);
        ui.Particle_DirectVideo_.AddComponent<ParticleSystem>();
        ui.EffectRoot_ = Node("EffectRoot", root);

        // The gold effect is a prefab, not a scene object: UiMgr gets it through
        // Pref_EffectAddGold_ and places copies under EffectRoot.
        GameObject addGold = Engine.Prefab(new GameObject("Effect_AddGold"));
        addGold.AddComponent<Effect_AddGold>().Label_AddGold_ = Add<UILabel>("AddGold", addGold);
        ui.Pref_EffectAddGold_ = addGold;

        Panel_Upgrade upgrade = Add<Panel_Upgrade>("Panel_Upgrade", root);
        upgrade.Upgrade_Shadow_ = Node("Upgrade_Shadow", root, false);
        upgrade.Open_Button_ = Add<UISprite>("OpenButton", upgrade.gameObject);
        // The six slots follow StatIndex, with slot 0 empty and slot 5 the skill, so each row has
        // labels only at 1 to 4. For example, Row("Level") gives null, Level_Power, Level_HP,
        // Level_Defense, Level_Critical, null.
        string[] stats = { null, "Power", "HP", "Defense", "Critical", null };
        UILabel[] Row(string kind) => stats.Select(s => s == null ? null : Label(kind + "_" + s, upgrade.gameObject)).ToArray();
        upgrade.Label_Level_ = Row("Level");
        upgrade.Label_CurValue_ = Row("Value");
        upgrade.Label_NeedGold_ = Row("NeedGold");
        upgrade.Label_AddValue_ = Row("AddValue");
        upgrade.Label_Up_Stat_ = Row("UpCount");
        upgrade.Label_LeftGold_ = Label("Gold", upgrade.gameObject);
        ui.Panel_Upgrade_ = upgrade;

        // The popup starts inactive; its gold label is a child and stays hidden from the screen
        // command until the popup is shown.
        ui.Panel_Popup_ = Add<Panel_Popup>("Panel_Popup", root, false);
        ui.Panel_Popup_.GoldAmount_ = Label("GoldAmount", ui.Panel_Popup_.gameObject);
        // Popup_Exit is created inactive, and no reference to it is stored here.
        Add<Popup_Exit>("Popup_Exit", root, false);

        Lobby_SoundManager sound = Add<Lobby_SoundManager>("Lobby_SoundManager");
        sound.AudioSource_OneTime_ = sound.gameObject.AddComponent<AudioSource>();
        // The clip order matches SOUND_INDEX_LOBBY, so each enum value picks its own clip.
        sound.Clips_ = new[] { Clip("click_normal_button"), Clip("click_upgrade_button"), Clip("click_upgrade_error"), Clip("move_upgrade_panel") };

        // Called after every lobby object exists, each time the lobby scene is built.
        iAPManager.GetInstance();
    }

    static void Game()
    {
        GameObject uiRoot = Node("UI Root");
        Camera nguiCamera = Add<Camera>("NGUI Camera", uiRoot);
        // The NGUI camera gets an orthographic size of 1, which sets the scale between its screen
        // and its world space.
        nguiCamera.orthographicSize = 1f;
        Camera mainCamera = Add<Camera>("Main Camera");
        // The MainCamera tag lets scripts find this camera by tag. CameraShake saves the position
        // (0, 1, -10) as its rest point when a shake starts.
        mainCamera.gameObject.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0f, 1f, -10f);
        CameraShake shake = mainCamera.gameObject.AddComponent<CameraShake>();
        Light[] lights = { Add<Light>("Light 1"), Add<Light>("Light 2"), Add<Light>("Light 3") };
        // Light 1 keeps its default intensity, while lights 2 and 3 are dimmed to 0.6 and 0.3; all
        // three are handed to UIMgrInGame and show in the screen output.
        lights[1].intensity = 0.6f;
        lights[2].intensity = 0.3f;
        GameObject gameRoot = Node("GameRoot");
        GameObject effectRoot = Node("EffectRoot", uiRoot);

        UIMgrInGame ui = Add<UIMgrInGame>("UIMgrInGame");
        GameObject hud = Node("HUD", uiRoot);
        ui.Light_ = lights;
        // Menu and Result start inactive, so their stat and score labels stay out of the screen
        // output until a script opens them.
        ui.objMenu = Node("Menu", uiRoot, false);
        ui.objResult = Node("Result", uiRoot, false);
        Label("ResultTitle", ui.objResult, "Game Over");
        ui.lbBestScore = Label("BestScore", ui.objMenu);
        ui.lbCurrentGold = Label("CurrentGold", ui.objMenu);
        ui.Label_Health_ = Label("Stat_HP", ui.objMenu);
        ui.Label_Attack_ = Label("Stat_Attack", ui.objMenu);
        ui.Label_Critical_ = Label("Stat_Critical", ui.objMenu);
        ui.Label_Defence_ = Label("Stat_Defence", ui.objMenu);
        ui.tutorial = Node("Tutorial", uiRoot, false);
        Label("TutorialText", ui.tutorial, "Tap the left or right side to strike.");
        ui.WaveMark_ = Node("WaveMark", hud);
        ui.WaveLabel_ = Label("Wave", ui.WaveMark_);
        ui.Label_Time_ = Label("Countdown", hud);
        // Label always makes an active node, so the countdown is switched off after it is created.
        ui.Label_Time_.gameObject.SetActive(false);
        // The score label starts at "0" until the score is first refreshed.
        ui.Label_Score_ = Label("Score", hud, "0");
        ui.Sprite_Skill_Button_ = Add<UISprite>("SkillButton", hud);
        ui.Sprite_Skill_Guage_ = Add<UISprite>("SkillGauge", hud);
        ui.Label_Skill_Percent_ = Label("SkillPercent", hud);
        // The skill-full effect starts inactive, and its ParticleSystem is kept in PS_Skill_Full_.
        ui.Effect_Skill_Full_ = Node("SkillFullEffect", hud, false);
        ui.PS_Skill_Full_ = ui.Effect_Skill_Full_.AddComponent<ParticleSystem>();

        GameObject scorePanel = Node("ScorePanel", hud);
        // The panel is tagged ScorePanel, so scripts can find it by tag. It sits 300 units up in
        // the HUD, and its label is on the same object.
        scorePanel.tag = "ScorePanel";
        scorePanel.transform.localPosition = new Vector3(0f, 300f, 0f);
        scorePanel.AddComponent<Animation>();
        scorePanel.AddComponent<ScorePanelUI>()._label = scorePanel.AddComponent<UILabel>();
        // Monster.Die calls ScoreEffectManager.instance, so the game scene must contain this
        // object before any monster dies.
        Node("ScoreEffectManager").AddComponent<ScoreEffectManager>();

        // The hero, facing right (+x) at rest; turning to -z mirrors its colliders to the left.
        Musa musa = Add<Musa>("Musa", gameRoot);
        ui.Musa_ = musa;
        musa.NGUIEffectRoot_ = effectRoot;
        musa.NGUICamera_ = nguiCamera;
        musa.MainCamera_ = mainCamera;
        musa.CameraShake_ = shake;
        musa.SkillAni_ = Add<Animation>("SkillAnimation", gameRoot);
        // The hero's game-result object is the same Result node that UIMgrInGame holds.
        musa.gameResult = ui.objResult;
        musa.invincibleTr = Node("InvincibleRoot", musa.gameObject).transform;
        musa.guideTrailTr = Node("GuideTrailRoot", musa.gameObject).transform;
        musa.fsHpBar = Add<UISprite>("HPBar", hud);
        musa.lbHp = Label("HP", hud);
        musa.textureDamaged = Add<UITexture>("DamagedOverlay", hud);
        // Only the component is disabled; its object stays active.
        musa.textureDamaged.enabled = false;
        musa.PS_Skill_ = Add<ParticleSystem>("SkillParticle", gameRoot);
        musa.Prefab_TouchEffect_ = Engine.Prefab(new GameObject("TouchEffect"));
        musa.Prefab_SkillEffect_ = Engine.Prefab(new GameObject("SkillEffect"));
        musa.Prefab_CriEffect_ = Engine.Prefab(new GameObject("CriEffect"));
        musa.Prefab_EffectCombo_ = Engine.Prefab(new GameObject("Effect_Combo"));
        musa.Prefab_EffectCombo_.AddComponent<UILabel>();
        // The combo prefab carries its own UILabel and Effect_Combo.
        musa.Prefab_EffectCombo_.AddComponent<Effect_Combo>();

        // The animated model is a child of the hero. Its Animator gets the controller built below,
        // and MusaAnimationChk points back to the hero.
        GameObject model = Node("Model", musa.gameObject);
        model.AddComponent<Renderer>();
        musa.vanhelsingModel = model;
        Controller(model.AddComponent<Animator>());
        model.AddComponent<MusaAnimationChk>()._musa = musa;

        musa._defaultCollider = Node("DefaultCollider", musa.gameObject);
        // The hero's body box is on layer 8 and monsters are on layer 9, both 1 by 2 by 1 and
        // centred 1 unit up, so each spans y 0 to 2 above its own origin.
        musa._defaultCollider.layer = 8;
        BoxCollider body = musa._defaultCollider.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 1f, 0f);
        body.size = new Vector3(1f, 2f, 1f);
        musa._defaultCollider.AddComponent<DefaultCollider>()._player = musa;

        musa._attackCollider = Node("AttackCollider", musa.gameObject);
        // The blade is on layer 10, centred 1 unit ahead of the body box. It starts disabled, so
        // nothing is hit until it is enabled.
        musa._attackCollider.layer = 10;
        CapsuleCollider blade = musa._attackCollider.AddComponent<CapsuleCollider>();
        blade.center = new Vector3(1f, 1f, 0f);
        blade.size = new Vector3(1.5f, 2f, 1f);
        blade.enabled = false;
        AttackCollider attack = musa._attackCollider.AddComponent<AttackCollider>();
        attack.MainCamera_ = mainCamera;
        attack.NGUICamera_ = nguiCamera;
        attack.GameRoot_ = gameRoot.transform;
        attack.NGUIGameRoot_ = effectRoot.transform;
        attack._player = musa;
        attack.Pref_hitEffect = Engine.Prefab(new GameObject("HitEffect"));
        attack.Pref_hitEffect.AddComponent<ParticleSystem>();
        // There are two damage popups: a plain one, and a critical one that also carries
        // Effect_Critical.
        attack.Pref_DamageEffect_ = DamageEffect("Effect_Damage", false);
        attack.Pref_DamageEffect_Cri_ = DamageEffect("Effect_Damage_Critical", true);

        // Skill_Touch sits on the skill button's own object, the same object as its UISprite.
        Skill_Touch skillTouch = ui.Sprite_Skill_Button_.gameObject.AddComponent<Skill_Touch>();
        skillTouch.Musa_ = musa;

        MonsterManager monsters = Add<MonsterManager>("MonsterManager");
        // The hero and the manager each hold a reference to the other, and the manager also holds
        // the UI it refreshes waves and scores on.
        musa.MonsterManager_ = monsters;
        monsters.Musa_ = musa;
        monsters.UIMgr_ = ui;
        GameObject monster = Engine.Prefab(new GameObject("Monster"));
        // The prefab is tagged Monster and placed on layer 9. MonsterManager sets Manager_ on each
        // copy it spawns, so the prefab leaves Manager_ unset.
        monster.tag = "Monster";
        monster.layer = 9;
        BoxCollider monsterBody = monster.AddComponent<BoxCollider>();
        monsterBody.center = new Vector3(0f, 1f, 0f);
        monsterBody.size = new Vector3(1f, 2f, 1f);
        monster.AddComponent<Monster>();
        monsters.Prefab_Monster_ = monster;

        InGame_SoundManager sound = Add<InGame_SoundManager>("InGame_SoundManager");
        sound.AudioSource_OneTime_ = sound.gameObject.AddComponent<AudioSource>();
        sound.AudioSource_HeartBeat_ = sound.gameObject.AddComponent<AudioSource>();
        sound.AudioSource_HeartBeat_.clip = Clip("heart_beat");
        // The ten clips follow SOUND_INDEX order, from click_normal_button at 0 to musa_die at 9,
        // the same count as the sound manager's default Clips_ array.
        sound.Clips_ = new[] { "click_normal_button", "time_warn", "wave_up", "skill", "skill_full_effect", "musa_damaged",
            "swing_1", "swing_2", "swing_3", "musa_die" }.Select(Clip).ToArray();
    }

    static GameObject DamageEffect(string name, bool critical)
    {
        GameObject go = Engine.Prefab(new GameObject(name));
        go.AddComponent<Effect_Damage>().Label_Damage_ = Add<UILabel>("Damage", go);
        // Every damage popup gets a MovePos_ of 50 units up.
        go.GetComponent<Effect_Damage>().MovePos_ = new Vector3(0f, 50f, 0f);
        // Only the critical popup adds Effect_Critical, with a start size of 2 by 2 by 1.
        if (critical) go.AddComponent<Effect_Critical>().StartSize_ = new Vector3(2f, 2f, 1f);
        return go;
    }

    /// <summary>
    /// There are eight attack states. The transition below steps through them three at a time, and
    /// since 3 and 8 share no factor, eight swings in a row reach all eight.
    /// </summary>
    static readonly string[] Attacks = { "SwordAttack1", "KickAttack1", "SwordAttack2", "SwordAttack3", "KickAttack2", "SwordAttack4", "SwordAttack5", "KickAttack3" };

    // The hero's animator controller: which state a parameter starts, and when each clip's events fire.
    static void Controller(Animator animator)
    {
        // Each state has a length in seconds, the state it moves to after that length, and events
        // given as seconds into the clip with the name of the event.
        void State(string name, float length, string next, params (float, string)[] events) =>
            animator.states[name] = new AnimatorState { name = name, length = length, next = next, events = events };

        // Idle names itself as its next state.
        State("Idle", 1f, "Idle");
        foreach (string attack in Attacks)
            State("Attack." + attack, 0.6f, "Idle", (0f, "AttackStart"), (0.15f, "AttackHitOn"), (0.3f, "AttackHitOff"), (0.35f, "AttackCancelable"), (0.6f, "AttackEnd"));
        State("Damaged", 0.5f, "Idle", (0f, "DamagedStart"), (0.5f, "DamagedEnd"));
        // Die names no next state.
        State("Die", 1.5f, null, (0f, "DieStart"), (1.5f, "DieEnd"));
        // The skill state shakes the camera at 0.4 s, kills everything at 0.8 s and finishes at
        // 1.5 s.
        State("Skill1", 1.5f, "Idle", (0f, "Skill1_Start"), (0.4f, "Skill1_Shake_Cam_Step"), (0.8f, "Skill1_Down_AllKill"), (1.5f, "Skill1_Finish"));

        // The swing count lives in the closure for this animator's lifetime and grows by one with
        // each attack trigger.
        int swings = 0;
        animator.transition = a =>
        {
            // dieChk is a bool, checked first, so while it is set no trigger is consumed. Damage
            // wins over an attack in the same frame, and null means no change of state.
            if (a.GetBool("dieChk")) return "Die";
            if (a.ConsumeTrigger("damagedChk")) return "Damaged";
            // With selectAttack 0, the first four swings use indexes 0, 3, 6 and 9 % 8 = 1:
            // SwordAttack1, SwordAttack3, SwordAttack5, then KickAttack1.
            if (a.ConsumeTrigger("attackChk2")) return "Attack." + Attacks[(a.GetInteger("selectAttack") + 3 * swings++) % Attacks.Length];
            return null;
        };
        // cancelable starts true before the first state plays.
        animator.SetBool("cancelable", true);
        animator.Play("Idle");
    }
}
