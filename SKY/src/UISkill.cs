/*
 * Builds and drives a skill-tree panel: OnChangeSkill clones one Skill view per matching table
 * entry under the hero's skill root, each Skill keeps its level and mutex flag, and Refresh
 * repaints them all and, in Fight style, pushes the learned skills and best weapon to the Player.
 * SkillCurrent mirrors the active skill in the fight HUD; on each RPGApp.Update200Event while the
 * fight UI shows, Check spends stars to level it, or at max level moves to its single successor or
 * opens the panel in LeaveUp style for a choice among several. Show and Hide pause and resume time
 * for the Fight and LeaveUp styles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SKY;

public class UISkill : UIBase {
    /// <summary>
    /// One skill button bound to its TableSkill; the constructor sets table.skillData to this, so
    /// code holding only the table row, such as OnChangeSkill and FindBestWeapon, can reach the
    /// Skill.
    /// </summary>
    public class Skill
    {
        UIPrice _price;
        bool _isMutex;
        int _level;
        TableSkill _table;
        GameObject _ui;
        GameObject _levelMax;
        UILabel _uiLevel;
        UITexture _uiName;
        UITexture _uiIcon;
        GameObject _uiLeavelUp;
        GameObject _line;
		
        public Skill(TableSkill table, GameObject obj)
        {
            _ui = obj;
            _table = table;
            _table.skillData = this;
			
            _price = new UIPrice();
            _price.kind = UIPrice.Kind.Star;
			// int.MaxValue is the price stored whenever no level-up is offered; ShowLeaveUp and
			// Refresh replace it with a real cost.
			_price.price = int.MaxValue;
			

            // The clone sits under a skillList child; that child's ShowNameInEditor component is
            // removed at runtime.
            GameObject.Destroy(_ui.transform.parent.GetComponent<ShowNameInEditor>());

            _uiLevel = _ui.FindChild<UILabel>("num");
            _levelMax = UnityTool.Find(_ui.transform, "max").gameObject;
            _uiName = _ui.FindChild<UITexture>("nameIcon");
            _uiIcon = _ui.FindChild<UITexture>("icon");
            // When the slot holds more than the clone, child 0 is taken as the connector line,
            // shown by Refresh only while the skill is not mutexed; a slot holding just the clone
            // has no line.
            _line = _ui.transform.parent.childCount > 1 ? _ui.transform.parent.GetChild(0).gameObject : null; 

            _uiIcon.mainTexture = Resources.Load<Texture>(_table.icon);
            _uiName.mainTexture = Resources.Load<Texture>(_table.名称图标);
			_ui.FindChild<UISprite>("detailClick").spriteName = _table.底板名称;
			
            // Runs before the buttons are wired, so every new Skill starts at level 0 and
            // unmutexed.
            Reset();
            _uiLeavelUp = _ui.FindChild<UIButton>("brnLevelUp").gameObject;
            _uiLeavelUp.SetActive(false);
            // Show(Fight) comes first so the Refresh inside LevelUp runs in Fight style and hands
            // the free level to the Player; the skill then becomes the HUD's current one and Hide
            // restores timeScale to 1.
            UIEventListener.Get(_uiLeavelUp).onClick = delegate(GameObject b)
            {
                UISkill.I().Show(Style.Fight);
                LevelUp(false);
                UISkill.I()._skillCurrent.SetCurrentSkill(this);

                UISkill.I().Hide();
            };
            UIEventListener.Get(_ui.FindChild<UIButton>("detailClick").gameObject).onClick = delegate(GameObject b)
            {
                // The detail popup gets the next level's cost, or 0 at max level, which hides its
                // price row.
                UISkillDetail.I().Show(_table, isMaxLevel ? 0 : _table.GetNeedMoney(_level));
            };
        }

        /// <summary>
        /// Prices the next level and reveals the level-up button; the next Refresh hides it again.
        /// </summary>
        public void ShowLeaveUp()
        {
            _price.price = _table.GetNeedMoney(level);
            _uiLeavelUp.SetActive(true);
        }

        /// <summary>
        /// Repaints this button for the current style and appends (table, level) to skillLevel when
        /// level is above 0, so the caller's list ends up holding only learned skills.
        /// </summary>
        public void Refresh(List<SkillData> skillLevel)
        {
            if (_line != null)
            {
                _line.SetActive(_isMutex == false);
            }

            if (level > 0)
            {
                skillLevel.Add(new SkillData(_table, level));
            }
			_price.price = int.MaxValue;
			_uiLeavelUp.SetActive(false);
            // Hero style shows every skill ungreyed with a level counter and prices it at its
            // first level; level 2 of max 5 reads 2\5.
            if (UISkill.I().showStyle == Style.Hero)
            {
				_price.price = _table.GetNeedMoney(0);
                NGUITool.SetShowGrey(_uiIcon, false, true);

                _uiLevel.gameObject.SetActive(true);
                
                _uiLevel.text = _level.ToString() + "\\" + _table.levelMax.ToString();  
                _levelMax.SetActive(false);
            }
			else if (_table.isCanLevelUp && _isMutex == false)
			{
				_price.price = _table.GetNeedMoney(level);
				NGUITool.SetShowGrey(_uiIcon, false, true);

                // Below levelMax the counter shows; at levelMax the max badge replaces it.
                if (_level < _table.levelMax)
                {
                    _uiLevel.gameObject.SetActive(true);
                    
                    _uiLevel.text = _level.ToString() + "\\" + _table.levelMax.ToString();  
					_levelMax.SetActive(false);
                }
                else
                {
                    _levelMax.SetActive(true);
                    _uiLevel.gameObject.SetActive(false);
                }
			}
			else
			{
                // Mutexed or non-levelable skills are greyed with no badge; the counter label
                // stays active but empty.
                _levelMax.SetActive(false);
                _uiLevel.text = string.Empty;
                NGUITool.SetShowGrey(_uiIcon, true, true);
			}
			
	
        }
        /// <summary>
        /// With hasExp false the level is free, as the level-up button uses it; otherwise the
        /// current level's cost is taken from the player's stars, e.g. cost 50 with 30 stars shows
        /// a message and returns false, with 80 stars leaves 30. Each success runs a full
        /// UISkill.Refresh.
        /// </summary>
        public bool LevelUp(bool hasExp = true)
        {
            if (hasExp)
            {
                int neetExp = _table.GetNeedMoney(_level);
                if (Player.I().star < neetExp)
                {
					UIText.I().ScreenText("Lucky star is not enough!", UIPrice.Kind.Max);
                    return false;
                }
                Player.I().star -= neetExp;
            }

            ++_level;
            // This Skill's counter and the table's own level advance together.
            _table.LevelUp();
            UISkill.I().Refresh();
            return true;
        }
        public bool isMaxLevel
        {
            get
            {
                return _level >= _table.levelMax;
            }
        }
        /// <summary>
        /// Once mutexed, Refresh greys the skill and hides its line, and isCanLevelUp stays false
        /// until Reset.
        /// </summary>
        public void Mutex()
        {
            _isMutex = true;
        }
        public void Reset()
        {
            _isMutex = false;
            _level = 0;
        }

        public void Clear()
        {
            _table.skillData = null;
            GameObject.Destroy(_ui);
        }

        public int level
        {
            get
            {
                return _level;
            }
        }
        /// <summary>
        /// Gives the hero's default skill level 1 after OnChangeSkill has reset all skills to 0.
        /// </summary>
        public void SetBaseLevel()
        {
            _level = 1;
        }

        public TableSkill table
        {
            get { return _table; }
        }

        public bool isCanLevelUp
        {
            // True only while the table allows levelling, the skill is not mutexed and level is
            // below levelMax.
            get { return _table.isCanLevelUp && _isMutex == false && _level < _table.levelMax; }
        }

        public bool isLevelUp
        {
            // Adds affordability at the stored _price, which Refresh and ShowLeaveUp keep current.
            get { return isCanLevelUp && _price.isEnough(); }
        }
    }
    /// <summary>
    /// Level-up popup under LevelUpRoot showing one skill's stats, cost and the player's stars; its
    /// button pays through Skill.LevelUp and redraws the popup for the new level.
    /// </summary>
    class LevelUp
    {
        GameObject _root;

        UILabel _uiLevel;
        UILabel _uiName;
        UILabel _uiDetail;
        UILabel _uiType;
        UILabel _uiGold;
        UILabel _uiMyGold;
        UITexture _uiIcon;

        TableSkill _table;
        GameObject _btnLevelUp;
        Skill _skill;

        public LevelUp(NGuiForm form)
        {
            _root = form.Find("LevelUpRoot").gameObject;
            _btnLevelUp = form.Find("btnLevelUp").gameObject;
            UIEventListener.Get(_btnLevelUp).onClick = delegate(GameObject b)
            {
                int star1 = Player.I().star;
                double power1 = UISkill.I().OnViewPower();

                if (_skill.LevelUp())
                {
                    Show(_skill);
                    DelayAction.ExecFrame(3, delegate()
                    {
                        double power2 = UISkill.I().OnViewPower();
                        int star2 = Player.I().star;


                        double viewPowerUp = power2 - power1;
                        double starDown = star1 - star2;
                    });
                    
                }

            };
            UIEventListener.Get(form.Find("btnClose").gameObject).onClick = delegate(GameObject b)
            {
                Hide();
            };
            _uiIcon = _root.FindChild<UITexture>("icon");
            _uiLevel = _root.FindChild<UILabel>("num");
            _uiName = _root.FindChild<UILabel>("name");
            _uiDetail = _root.FindChild<UILabel>("detail");
            _uiType = _root.FindChild<UILabel>("type");
            _uiGold = _root.FindChild<UILabel>("gold");
            _uiMyGold = _root.FindChild<UILabel>("myGold");
        }

        public void Show(Skill t)
        {
            _skill = t;
            _table = t.table;

            _root.SetActive(true);
            _uiIcon.mainTexture = Resources.Load<Texture>(_table.icon);
            _uiName.text = _table.name;
            _uiDetail.text = _table.detail;
            _uiType.text = _table.type;
            _uiLevel.text = t.level.ToString() + "/" + _table.levelMax + " 级";

            _uiGold.text = _table.GetNeedMoney(_skill.level).ToString();
            // The button hides once the skill is maxed, mutexed or not levelable.
            _btnLevelUp.SetActive(t.isCanLevelUp);
            _uiMyGold.text = "当前拥有幸运星:" + Player.I().star.ToString();
        }

        public void Hide()
        {
            _root.SetActive(false);
        }
    }
    /// <summary>
    /// Mirrors the current skill in the fight HUD's Skill panel with a level label, a
    /// stars-against-cost counter and two animators for level-up effects.
    /// </summary>
    public class SkillCurrent
	{
        Skill _skillCurrent;

        UILabel _uiLevel;
        UILabel _uiNum;
        UITexture _uiIcon;

        Animator[] _aniLeaveUp;
        /// <summary>
        /// Cost of the current skill's next level, cached by SetCurrentSkill for the counter.
        /// </summary>
        int _needExp;

        public SkillCurrent()
		{
            Transform form = UIFight.I().form.Find("Skill").transform;

            _uiLevel = UnityTool.Find(form, "level").GetComponent<UILabel>();
            _uiNum = UnityTool.Find(form, "num").GetComponent<UILabel>();
            _uiIcon = UnityTool.Find(form, "icon").GetComponent<UITexture>();

            _aniLeaveUp = new Animator[2];
            // Index 0 is the HUD icon animation and index 1 the base effect; Check fires only
            // index 1 when the skill branches and both on a plain level-up.
            _aniLeaveUp[0] = UnityTool.Find(form, "icon_anim/icon_anim").GetComponent<Animator>();
            _aniLeaveUp[1] = UnityTool.Find(UIFight.I().form.form, "skillLevelup_base").GetComponent<Animator>();
		}

        public Skill skill
		{
			get { return _skillCurrent; }
		}

		public void SetCurrentSkill(Skill s)
		{
            _skillCurrent = s;

            TableSkill t = _skillCurrent.table;
            _needExp = t.GetNeedMoney(_skillCurrent.level);
            _uiIcon.mainTexture = Resources.Load<Texture>(t.icon);
            RefreshExp();
		}
		void RefreshExp()
		{
			// Shows stars owned against the cached cost, e.g. 120\300; Check redraws it each time
			// so the star count stays live.
			_uiNum.text = string.Format("{0}\\{1}", Player.I().star, _needExp);
            _uiLevel.text = _skillCurrent.level.ToString();
		}

		/// <summary>
		/// Below max level the skill is levelled whenever isLevelUp holds. At max the number of
		/// successors decides: none does nothing, one becomes current at once, and two or more
		/// pause the game in LeaveUp style with each successor's level-up button shown.
		/// </summary>
		public void Check()
		{
            if (_skillCurrent.isMaxLevel)
            {
                switch (_skillCurrent.table.next.Count)
                {
                    default:
                        // The isShow guard keeps repeated Checks from reopening the panel and
                        // replaying the sound while the choice is pending.
                        if (UISkill.I().isShow == false)
                        {
                            UISkill.I().Show(Style.LeaveUp);

                            List<TableSkill> next = _skillCurrent.table.next;

                            for (int i = 0, imax = next.Count; i < imax; ++i)
                            {
                                Skill skillNext = UISkill.I().Find(next[i]);
                                skillNext.ShowLeaveUp(); 
                            }
                            // For the first second after NewPlayer, sounds and animator triggers
                            // are held back.
                            if (Time.time > UISkill.I()._newPlayerTime)
                            {
                                Sound.I().PlaySound(Define.SOUND_LEVEL_UP);
                                _aniLeaveUp[1].SetTrigger("转职");
                            }
                        }
                        break;
                    case 0:
                        break;
                    case 1:
                        // A single successor is taken over without asking the player, at whatever
                        // level it already has.
                        SetCurrentSkill(UISkill.I().Find(_skillCurrent.table.next[0]));
                        break;
                }
            }
            else
            {
                // A level-up that the stars can't pay for plays nothing.
                if (_skillCurrent.isLevelUp && _skillCurrent.LevelUp())
                {
                    // Re-run so the cached cost matches the new level.
                    SetCurrentSkill(_skillCurrent);
                    if (Time.time > UISkill.I()._newPlayerTime)
                    {
                        Sound.I().PlaySound(Define.SOUND_POWER_UP);
                        for (int i = 0; i < _aniLeaveUp.Length; ++i)
                        {
                            _aniLeaveUp[i].SetTrigger("升级");
                        }
                    }
                }
            }

            RefreshExp();
		}
	}

    /// <summary>
    /// Template cloned once per skill slot by OnChangeSkill.
    /// </summary>
    GameObject _skillPrefab;

    SkillCurrent _skillCurrent;

    GameObject _btnHide;

    public UISkill()
    {
       // Finds the Skill form and starts it hidden, wires the detail popup, the HUD mirror and the
       // close button, and hooks Check to Update200Event, skipped while the fight UI is hidden.
       _form = NGuiForm.FindForm("Skill");
       _form.isShow = false;
            
       UISkillDetail.I().Init(_form.Find("skillDetail").gameObject);


       
       _skillCurrent = new SkillCurrent();
       _btnHide = _form.Find("btnHide").gameObject;
       // Refresh runs before Hide so, in Fight style, levels chosen while open reach the Player
       // before time resumes.
       UIEventListener.Get(_btnHide).onClick = delegate(GameObject b)
        {
            Refresh();
            Hide();
        };
       _skillPrefab = this._form.Find("prefabSkill").gameObject;
       
       RPGApp.Update200Event += delegate()
		{
            if (UIFight.I().isShow == false)
            {
                return;
            }
			_skillCurrent.Check();
		};
    }
    static public UISkill I()
    {
        return Singleton<UISkill>.Instance;
    }

    /// <summary>
    /// Check plays sounds and effects only once Time.time passes this value.
    /// </summary>
    float _newPlayerTime;
    public void NewPlayer()
    {
        // in a fight the panel prices each skill at its level and hands level-ups to the player
        _showStyle = Style.Fight;
        // Called at time 10, effects resume after 11.
        _newPlayerTime = Time.time + 1;
    }
    public void Check()
	{
		_skillCurrent.Check();
	}

    List<Skill> _skill = new List<Skill>();

    /// <summary>
    /// Linear search by table reference; null when no Skill in the current tree uses that table.
    /// </summary>
    public Skill Find(TableSkill table)
    {
        for (int i = 0; i < _skill.Count; ++i)
        {
            if (_skill[i].table == table)
            {
                return _skill[i];
            }
        }
        return null;
    }

    
    Transform _skillRoot;
    string _skillType;
    /// <summary>
    /// Rebuilds the tree for hero t: t.skill[0] names the form child holding the tree and
    /// t.skill[1] the default skill. Old Skill views are destroyed, the previous root is moved 2000
    /// units left, and one Skill is cloned per skillList child whose name matches a TableSkill,
    /// skipping the rest.
    /// </summary>
    public void OnChangeSkill(TableHero t)
    {
        string skillType = t.skill[0];
        string skillDefault = t.skill[1];

        _skillType = skillType;
        
        for (int i = 0; i < _skill.Count; ++i)
        {
            // Clear also drops each table's skillData, so old views can't be reached through their
            // tables.
            _skill[i].Clear();
        }
        _skill.Clear();

        if (_skillRoot)
        {
            _skillRoot.localPosition = Vector3.left * 2000;
        }

        Transform skillRoot = _form.Find(skillType);
        skillRoot.localPosition = Vector3.zero;
        _skillRoot = skillRoot;
        Transform skills = UnityTool.Find(skillRoot, "skillList");
        for (int i = 0; i < skills.childCount; ++i)
        {
            Transform child = skills.GetChild(i);
            TableSkill tableSkill = TableSkill.Get(child.name);
            if (tableSkill == null)
            {
                continue;
            }
            // The clone is parented under child, and the Skill constructor reads child as its parent.
            _skill.Add(new Skill(tableSkill, _skillPrefab.ClonePrefab(child)));
        }

        for (int i = 0; i < _skill.Count; ++i)
        {
            _skill[i].Reset();
        }

        // Reached through the back-link set in the Skill constructor, so the default skill must be
        // one of the cloned children.
        _skillFirst = TableSkill.Get(skillDefault).skillData;
        _skillFirst.SetBaseLevel();

        _skillCurrent.SetCurrentSkill(_skillFirst);

        Refresh();
    }
    Skill _skillFirst;

    Style _showStyle;
    public Style showStyle { get { return _showStyle; } }



    /// <summary>
    /// Refilled by each Refresh with the learned skills and their levels.
    /// </summary>
    List<SkillData> _skillLevel = new List<SkillData>();
    /// <summary>
    /// Refresh runs before the new style is stored. Fight and LeaveUp freeze the game with
    /// timeScale 0, and LeaveUp hides the close button so the panel can only be left through a
    /// successor's level-up button.
    /// </summary>
    public void Show(Style style)
    {
        _form.isShow = true;
        Refresh();
        UISkillDetail.I().Hide();
        _showStyle = style;
        switch (_showStyle)
        {
            case Style.Hero:
                _btnHide.SetActive(true);
                break;
            case Style.Fight:
                _btnHide.SetActive(true);
                Time.timeScale = 0;
                break;
            case Style.LeaveUp:
                _btnHide.SetActive(false);
                Time.timeScale = 0;
                break;
        }
    }

    public double OnViewPower(bool isLog = false)
    {
        return 0d;
    }

    /// <summary>
    /// Among tables whose Skill has level above 0, picks the highest weaponLevel, keeping the first
    /// on ties since the test is strict, and looks up its weapon at index level-1, floored at 0.
    /// Levels 2 and 3 with weaponLevels 4 and 7 give the second table's weapon at index 2 with
    /// level 3; no learned skill gives a null weapon and level 0.
    /// </summary>
    public Pair<TableWeapon, int> FindBestWeapon()
    {
        TableSkill t;
        TableSkill bestSkill = null;
        int bestLevel = -1;
        int skillLevel = 0;
        for (int i = 0; i < TableSkill.childCount; ++i)
        {
            t = TableSkill.GetChild(i);
            if (t.skillData == null || t.skillData.level <= 0)
            {
                continue;
            }
            if (bestLevel < t.weaponLevel)
            {
                bestLevel = t.weaponLevel;
                skillLevel = t.skillData.level;
                bestSkill = t;
            }
        }

        TableWeapon weapon = null;
        if (bestSkill != null)
        {
            weapon = TableWeapon.Get(bestSkill.GetWeapon((uint)Mathf.Max(0, skillLevel - 1)));
        }
        return new Pair<TableWeapon, int>(weapon, skillLevel);
    }

    /// <summary>
    /// Only Fight style pushes the collected levels and best weapon to the Player; Hero and LeaveUp
    /// just repaint.
    /// </summary>
    void Refresh()
    {
        _skillLevel.Clear();
        for (int i = 0; i < _skill.Count; ++i)
        {
            _skill[i].Refresh(_skillLevel);
        }

        switch (_showStyle)
        {
            case Style.Hero:
                break;
            case Style.Fight:
                Player.I().ChangeSkill(FindBestWeapon(), _skillLevel);
                break;
        }
    }
    public enum Style
    {
        Hero,
        Fight,
        LeaveUp,
    }


    

    /// <summary>
    /// Undoes Show per style: Hero returns to the ready screen through UIReady, Fight and LeaveUp
    /// set timeScale back to 1.
    /// </summary>
    public override void Hide()
    {
        switch (_showStyle)
        {
            case Style.Hero:
                UIReady.I().OnSkillReturn(true);
                break;
            case Style.Fight:
                Time.timeScale = 1f;
                break;
            case Style.LeaveUp:
                Time.timeScale = 1f;
                break;
        }
        _form.isShow = false;
    }
}
