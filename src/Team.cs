/*
 * Holds the party's shared counters and its roster of Player objects, split across three
 * dictionaries keyed by player ID: battle, bench and leave. Add, Active, Rest and Leave move
 * players between them. When the controlled player is taken out of battle, SwitchPlayer hands
 * control to the next living battle member; if none is alive, it ends manual control and records a
 * death. Bulk effects run over the battle set, and some also over the bench. GetTeamInfo and
 * GetRoleInfo copy this state into save records, and SetTeamInfo loads the team-level values back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Team : Singleton<Team> 
{
	/// <summary>
	/// These sub-objects are emptied by OnNewGame and saved and restored through GetTeamInfo and
	/// SetTeamInfo.
	/// </summary>
	public Bag bag = new Bag();
	
	public Quest quest = new Quest();
	
	public TuPu tupu = new TuPu();
	
	public Portal portal = new Portal();
	
	/// <summary>
	/// Persisted in PlayerPrefs under "DeathCount": loaded by Init, incremented by SwitchPlayer,
	/// and left untouched by OnNewGame.
	/// </summary>
	public int m_DeathCount; //死亡次数
	
	public Combo m_Combo = new Combo();
	
	private bool _inSafeArea;
	public bool insafearea
	{
		get{return _inSafeArea;}
		set{_inSafeArea = value;}
	}

	private float _SP;
	/// <summary>
	/// The setter clamps to 0..100, so sp 95 plus 10 gives 100. OnNewGame and SetTeamInfo write _SP
	/// directly and skip the clamp.
	/// </summary>
	public float sp
	{
		get{return _SP;}
		set{_SP = Mathf.Clamp(value, 0, 100);}
	}

	private float _XP;
	/// <summary>
	/// Clamped to 0..100 like sp. OnNewGame and SetTeamInfo write _XP directly.
	/// </summary>
	public float xp
	{
		get{return _XP;}
		set{_XP = Mathf.Clamp(value, 0, 100);}
	}

	public int m_KillCount; 
	
	public int m_MaxCombo;	

	public int m_LingHunCount; //灵魂碎片计数
	public int m_ShouYuanCount; //生命之源碎片计数
	
	public int m_NengGong; //能工巧匠
	public int m_DanYao; //炼丹制药
	public int m_ChaJiu; //烹茶酿酒
	public int m_YinLv; //五音六律
	public int m_ShuHua; //书法绘画
	public int m_ZhanXing; //占卜星象
	public int m_Qi; //坐隐手谈
	public int m_RenChi; //仁慈
	public int m_ZhiHui; //智慧	
	public int m_YongQi; //勇气


	/// <summary>
	/// A player belongs in only one of these maps at a time. Dictionary.Add throws if the ID is
	/// already present, so adding the same ID twice fails.
	/// </summary>
	private Dictionary<int, Player> _battle = new Dictionary<int, Player>();
	private Dictionary<int, Player> _bench = new Dictionary<int, Player>();
	private Dictionary<int, Player> _leave = new Dictionary<int, Player>();
	
	public Team()
	{
	}
	
	public void Init()
	{
		m_DeathCount = PlayerPrefs.GetInt("DeathCount", 0);
	}
	
	/// <summary>
	/// Clear destroys every player object in all three maps, then all counters and attributes are
	/// zeroed.
	/// </summary>
	public void OnNewGame()
	{
		bag.Clear();
		quest.Clear();
		tupu.Clear();
		portal.Clear();
		Clear();
		_SP = _XP = 0;
		m_KillCount = m_MaxCombo = m_LingHunCount = m_ShouYuanCount = 0;
		m_NengGong = m_DanYao = m_ChaJiu = m_YinLv = m_ShuHua = m_ZhanXing = m_Qi = m_RenChi = m_ZhiHui = m_YongQi = 0;
	}
	
	/// <summary>
	/// Empties ResMgr.jiaohu, the list that SwitchPlayer notifies, so objects from the old scene
	/// are not sent events.
	/// </summary>
	public void OnSceneCutOut()
	{
		ResMgr.UI_SceneName.Hide();
		
		Singleton<CamBinder>.Get.ReleaseCam();
		
		ResMgr.jiaohu.Clear();
	}
	
	/// <summary>
	/// Players who have left are not counted.
	/// </summary>
	public int MemberCount()
	{
		return _battle.Count + _bench.Count;
	}
	
	/// <summary>
	/// bBattle wins over bLeave. Only battle members stay active; bench and leave objects are
	/// hidden. Every player is parented under this object's transform.
	/// </summary>
	public void Add(Player p, bool bBattle, bool bLeave)
	{
		p.myTr.SetParent(transform);
		
		if(bBattle)
		{
			_battle.Add(p.m_Data.ID, p);
		}
		else if(bLeave)
		{
			_leave.Add(p.m_Data.ID, p);
			p.gameObject.SetActive(false);
		}
		else
		{
			_bench.Add(p.m_Data.ID, p);
			p.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Fills the battle set up to three members. A fourth player goes to the bench and is
	/// deactivated.
	/// </summary>
	public void Add(Player p)
	{
		p.myTr.SetParent(transform);

		if(_battle.Count < 3)
		{
			_battle.Add(p.m_Data.ID, p);		
		}
		else
		{
			_bench.Add(p.m_Data.ID, p);
			p.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The player is removed from battle before SwitchPlayer runs, so the search cannot pick them
	/// again. The game object is not deactivated here, and a player already in leave makes Add
	/// throw.
	/// </summary>
	public void Leave(Player p)
	{
		if(_battle.ContainsKey(p.data.ID))
		{
			_battle.Remove(p.data.ID);
		}
		else if(_bench.ContainsKey(p.data.ID))
		{
			_bench.Remove(p.data.ID);
		}
		
		_leave.Add(p.data.ID, p);
		
		if(ResMgr.curCtrlPlayer == p)
		{
			SwitchPlayer();
		}
	}
	
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so destroying inside the loop and then
	/// clearing each map is safe.
	/// </summary>
	public void Clear()
	{
		foreach(KeyValuePair<int, Player> kv in _battle)
		{
			Destroy(kv.Value.gameObject);
		}
		_battle.Clear();
		
		foreach(KeyValuePair<int, Player> kv in _bench)
		{
			Destroy(kv.Value.gameObject);
		}
		_bench.Clear();
		
		foreach(KeyValuePair<int, Player> kv in _leave)
		{
			Destroy(kv.Value.gameObject);
		}
		_leave.Clear();
	}
	
	/// <summary>
	/// A null player heals the battle set only; bench members are skipped, unlike in ResumeState.
	/// </summary>
	public void ResumeHp(Player p, int hp)
	{
		if(null != p)
		{
			p.ResumeHp(hp);
		}
		else
		{
			foreach(Player tmp in _battle.Values)
			{
				tmp.ResumeHp(hp);
			}
		}
	}
	
	/// <summary>
	/// A null player applies every state to both battle and bench members; players who have left
	/// are skipped.
	/// </summary>
	public void ResumeState(Player p, SpeState[] ss)
	{
		if(null != p)
		{
			_ResumeState(p, ss);
		}
		else
		{
			foreach(Player tmp in _battle.Values)
			{
				_ResumeState(tmp, ss);
			}
			foreach(Player tmp in _bench.Values)
			{
				_ResumeState(tmp, ss);
			}
		}
	}
	
	private void _ResumeState(Player p, SpeState[] ss)
	{
		foreach(SpeState ssTmp in ss)
		{
			p.ResumeState(ssTmp);
		}
	}
	
	public enum TeamAttrType
	{
		能工巧匠,
		炼丹制药,
		烹茶酿酒,
		五音六律,
		书法绘画,
		占卜星象,
		坐隐手谈,
		SP,
		XP,
		仁慈,
		智慧,
		勇气,
	}
	
	/// <summary>
	/// Positive or negative amounts are added to the matching counter, which has no bounds, and a
	/// roll tip shows the change. SP and XP go through the clamped properties and show no tip.
	/// </summary>
	public void ModifyTeamAttr(TeamAttrType taType, int aValue)
	{
		switch(taType)
		{
		case TeamAttrType.能工巧匠:
			m_NengGong += aValue;
			ResMgr.UI_AttrRollTip.ShowText("能工巧匠", aValue);
			break;
		case TeamAttrType.炼丹制药:
			m_DanYao += aValue;
			ResMgr.UI_AttrRollTip.ShowText("炼丹制药", aValue);
			break;
		case TeamAttrType.烹茶酿酒:
			m_ChaJiu += aValue;
			ResMgr.UI_AttrRollTip.ShowText("烹茶酿酒", aValue);
			break;
		case TeamAttrType.五音六律:
			m_YinLv += aValue;
			ResMgr.UI_AttrRollTip.ShowText("五音六律", aValue);
			break;
		case TeamAttrType.书法绘画:
			m_ShuHua += aValue;
			ResMgr.UI_AttrRollTip.ShowText("书法绘画", aValue);
			break;
		case TeamAttrType.占卜星象:
			m_ZhanXing += aValue;
			ResMgr.UI_AttrRollTip.ShowText("占卜星象", aValue);
			break;
		case TeamAttrType.坐隐手谈:
			m_Qi += aValue;
			ResMgr.UI_AttrRollTip.ShowText("坐隐手谈", aValue);
			break;
		case TeamAttrType.SP:
			sp += aValue;
			break;
		case TeamAttrType.XP:
			xp += aValue;
			break;
		case TeamAttrType.仁慈:
			m_RenChi += aValue;
			ResMgr.UI_AttrRollTip.ShowText("善良", aValue);
			break;
		case TeamAttrType.智慧:
			m_ZhiHui += aValue;
			ResMgr.UI_AttrRollTip.ShowText("智慧", aValue);
			break;
		case TeamAttrType.勇气:
			m_YongQi += aValue;
			ResMgr.UI_AttrRollTip.ShowText("勇气", aValue);
			break;
		}
	}
	
	/// <summary>
	/// SP and XP have no case here and fall through to 0; read sp and xp directly instead.
	/// </summary>
	public int QueryTeamAttr(TeamAttrType taType)
	{
		switch(taType)
		{
		case TeamAttrType.能工巧匠: return m_NengGong;
		case TeamAttrType.炼丹制药: return m_DanYao;
		case TeamAttrType.烹茶酿酒: return m_ChaJiu;
		case TeamAttrType.五音六律: return m_YinLv;
		case TeamAttrType.书法绘画: return m_ShuHua;
		case TeamAttrType.占卜星象: return m_ZhanXing;
		case TeamAttrType.坐隐手谈: return m_Qi;
		case TeamAttrType.仁慈: return m_RenChi;
		case TeamAttrType.智慧: return m_ZhiHui;
		case TeamAttrType.勇气: return m_YongQi;
		}
		
		return 0;
	}
	
	/// <summary>
	/// A null player applies the modifiers to all battle and bench members.
	/// </summary>
	public void ModifyAttr(Player p, ItemDrugData.AttrModifier[] am)
	{
		if(null != p)
		{
			_ModifyAttr(p, am);
		}
		else
		{
			foreach(Player tmp in _battle.Values)
			{
				_ModifyAttr(tmp, am);
			}
			foreach(Player tmp in _bench.Values)
			{
				_ModifyAttr(tmp, am);
			}
		}
	}
	
	/// <summary>
	/// Each modifier adds its param to one field of m_CurAttr. Types with no case are logged and
	/// skipped.
	/// </summary>
	private void _ModifyAttr(Player p, ItemDrugData.AttrModifier[] am)
	{
		foreach(ItemDrugData.AttrModifier amTmp in am)
		{
			switch(amTmp.aType)
			{
			case AttrType.武术:
				p.m_CurAttr.curStr += amTmp.param;
				break;
			case AttrType.防御:
				p.m_CurAttr.curDef += amTmp.param;
				break;
			case AttrType.命中:
				p.m_CurAttr.curDex += amTmp.param;
				break;
			case AttrType.身法:
				p.m_CurAttr.curAlg += amTmp.param;
				break;
			case AttrType.吉运:
				p.m_CurAttr.curLucky += amTmp.param;
				break;
			case AttrType.灵力:
				p.m_CurAttr.curSpirituality += amTmp.param;
				break;
			case AttrType.悟性:
				p.m_CurAttr.curNoetic += amTmp.param;
				break;
			case AttrType.生命上限:
				p.m_CurAttr.maxHp += amTmp.param;
				break;
			default:
				Debug.Log("不知道该修改哪个属性:" + amTmp.aType);
				break;
			}
		}
	}
	
	/// <summary>
	/// Only dead battle members more than 6 units from pos are moved: one 10 units away jumps to
	/// pos, one 4 units away stays. Every battle and bench member gets OnRelive, whether dead or
	/// not.
	/// </summary>
	public void Relive(Vector3 pos, bool bShowEffect)
	{
		foreach(Player tmp in _battle.Values)
		{
			if(tmp.IsDead())
			{
				if(Vector3.Distance(pos, tmp.myTr.position) > 6)
				{
					tmp.myTr.position = pos;
				}
			}
			tmp.OnRelive(bShowEffect);
		}
		
		foreach(Player tmp in _bench.Values)
		{
			tmp.OnRelive(bShowEffect);
		}
	}
	
	/// <summary>
	/// Only living battle members gain experience. The amount is scaled by a rate from the source
	/// level and the player's level, then truncated: 100 exp at rate 0.75 gives 75.
	/// </summary>
	public void AddExp(int exp, int level, ExpType expType)
	{
		foreach(Player tmp in _battle.Values)
		{
			if(false == tmp.IsDead())
			{
				float rate = BaseFun.GetRateByLevel(level, tmp.level);
				tmp.OnAddExp((int)(exp*rate), expType);
			}
		}
	}

	/// <summary>
	/// Expects ResMgr.curCtrlPlayer and ResMgr.curCam to be set, since the camera is pointed at and
	/// bound to them.
	/// </summary>
	public void OnGetCtrl(float fadeDur)
	{
		ResMgr.manulCtrl = true;
		
		ResMgr.UI_Role.Show(true, fadeDur);
		ResMgr.UI_JoyStick.Show(true, fadeDur);
		ResMgr.UI_Skill.Show(true, fadeDur);
		
		Singleton<CamBinder>.Get.LookTarget(ResMgr.curCtrlPlayer.myTr);
		Singleton<CamBinder>.Get.BindCam(ResMgr.curCam.transform);
		
		UpdateGetCtrl();
	}
	
	/// <summary>
	/// Covers battle members only, whereas UpdateLeaveCtrl also covers the bench.
	/// </summary>
	public void UpdateGetCtrl()
	{
		foreach(Player tmp in _battle.Values)
		{
			tmp.UpdateGetCtrl();
		}
	}
	
	public void RefrashVar()
	{
		foreach(Player tmp in _battle.Values)
		{
			tmp.RefrashVar();
		}
		foreach(Player tmp in _bench.Values)
		{
			tmp.RefrashVar();
		}
	}

	/// <summary>
	/// The camera and the joystick/UI can be released separately. manulCtrl and the per-player
	/// updates only change when joyLeave is set.
	/// </summary>
	public void OnLeaveCtrl(bool camLeave, bool joyLeave, float fadeDur)
	{
		if(camLeave)
		{
			Singleton<CamBinder>.Get.ReleaseCam();
		}
		
		if(joyLeave)
		{
			ResMgr.manulCtrl = false;
			
			ResMgr.UI_Role.Show(false, fadeDur);
			ResMgr.UI_JoyStick.Show(false, fadeDur);
			ResMgr.UI_Skill.Show(false, fadeDur);
			
			UpdateLeaveCtrl();
		}
	}
	
	public void UpdateLeaveCtrl()
	{
		foreach(Player tmp in _battle.Values)
		{
			tmp.UpdateLeaveCtrl();
		}
		foreach(Player tmp in _bench.Values)
		{
			tmp.UpdateLeaveCtrl();
		}
	}

	/// <summary>
	/// The search starts at the member after the current one and wraps around. With three members
	/// and the current at index 1, it checks 2, 0, then 1. If the current player is no longer in
	/// battle, IndexOf gives -1 and the search starts at 0. Order follows dictionary enumeration.
	/// </summary>
	public void SwitchPlayer()
	{
		m_Combo.Reset();
		
		List<Player> temp = new List<Player>(_battle.Values);
		int curIdx = temp.IndexOf(ResMgr.curCtrlPlayer) + 1;
		
		for(int i=0; i<temp.Count; i++)
		{
			int selIdx = curIdx + i;
			if(selIdx > (temp.Count - 1))
			{
				selIdx -= temp.Count;
			}
			
			// The first living member found takes control, and the method returns at once.
			if(!temp[selIdx].IsDead())
			{
				Player pNext = temp[selIdx];
				
				ResMgr.curCtrlPlayer = pNext;
				
				Singleton<CamBinder>.Get.LookTarget(pNext.myTr);
								
				// The switch effect is attached to the new player and removed after 1.5 seconds.
				GameObject ote_switchrole = ResMgr.CreateObject(pNext.myTr, ResMgr.solidData.ote_switchrole);
				Destroy(ote_switchrole, 1.5f);
				
				ResMgr.UI_Role.OnSwitchPlayer();
				ResMgr.UI_Skill.OnSwitchPlayer();
				// Every interaction object with a PlayMakerFSM receives PLAYER_SWITCH; objects
				// without one are skipped.
				ResMgr.jiaohu.ForEach(delegate (GameObject x)
				{
					PlayMakerFSM fsm = x.GetComponent<PlayMakerFSM>();
					if(fsm)
					{
						fsm.SendEvent("PLAYER_SWITCH");
					}
				});
				
				return;
			}
		}
		
		// No battle member is alive, so control and UI fade out, the death count is saved, and the
		// death panel opens.
		OnLeaveCtrl(true, true, 0.6f);
		PlayerPrefs.SetInt("DeathCount", ++m_DeathCount);
		UIF_Die panel = null;
		ResMgr.InitPanel<UIF_Die>(ResPath.UI_PanelPath_Die, ref panel);
	}
	
	/// <summary>
	/// Only battle members get the target.
	/// </summary>
	public void CommitAttackTarget(GameObject at)
	{
		foreach(Player p in _battle.Values)
		{
			p.smartLock.manualAttakingTarget = at;
		}
	}
	
	/// <summary>
	/// Searches battle, then bench, then leave, so players who have left are still found. Returns
	/// null for an unknown ID.
	/// </summary>
	public Player QueryPlayer(int id)
	{
		if(_battle.ContainsKey(id))
		{
			return _battle[id];
		}
		
		if(_bench.ContainsKey(id))
		{
			return _bench[id];
		}
		
		if(_leave.ContainsKey(id))
		{
			return _leave[id];
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns a new list of battle then bench players, excluding those who have left.
	/// </summary>
	public List<Player> QueryAllPlayer()
	{
		List<Player> ps = new List<Player>();
		
		ps.AddRange(_battle.Values);
		ps.AddRange(_bench.Values);
		
		return ps;
	}
	
	/// <summary>
	/// Sorted by ascending data ID, giving a stable order that the dictionary does not.
	/// </summary>
	public List<Player> QueryOrderedBattle()
	{
		List<Player> ps = new List<Player>(_battle.Values);
		ps.Sort(delegate (Player a, Player b)
		{
			if(a.data.ID > b.data.ID)
			{
				return 1;
			}
			else if(a.data.ID < b.data.ID)
			{
				return -1;
			}
			
			return 0;
		});
		
		return ps;
	}
	
	/// <summary>
	/// Only the first living battle member whose fabao has the 聚宝盆 attribute decides the result:
	/// that player if within dis, otherwise null, with no other member checked. Height gaps under
	/// 1.7 count as zero: an offset of (3,1,4) measures 5, but (3,2,4) measures about 5.39.
	/// </summary>
	public Player GetJBPPlayer(Vector3 pos, float dis, float ignoreHgt = 1.7f)
	{
		foreach(Player p in _battle.Values)
		{
			if(!p.IsDead())
			{
				ItemEquipData fabao = p.m_Equip.fabao;
				if(fabao && fabao.m_SpecialAttr == ItemEquipData.SpeAttr.聚宝盆)
				{
					Vector3 playerPos = p.myTr.position;
					Vector3 dV = pos - playerPos;
					if(dV.y < 0)
					{
						dV.y = -dV.y;
					}
			
					if(dV.y < 1.7f)
					{
						dV.y = 0;
					}
					
					float fDis = dV.magnitude;
					return (fDis < dis ? p : null);
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the nearest living battle member within dis, using the same height rule as
	/// GetJBPPlayer. Because nearest starts at 100, a player 100 or more units away is never
	/// returned. On a tie, the first one found is kept.
	/// </summary>
	public Player GetCloserPlayer(Vector3 pos, float dis, float ignoreHgt = 1.7f)
	{
		Player closerPlayer = null;
		float nearest = 100f;
		foreach(Player p in _battle.Values)
		{
			if(!p.IsDead())
			{
				Vector3 playerPos = p.myTr.position;
				Vector3 dV = pos - playerPos;
				if(dV.y < 0)
				{
					dV.y = -dV.y;
				}
		
				if(dV.y < 1.7f)
				{
					dV.y = 0;
				}
				
				float fDis = dV.magnitude;
				if(fDis < dis && fDis < nearest)
				{
					closerPlayer = p;
					nearest = fDis;
				}
			}
		}
		
		return closerPlayer;
	}
	
	public bool IsInBattle(Player p)
	{
		return _battle.ContainsKey(p.data.ID);
	}
	
	/// <summary>
	/// Moves the player from bench or leave into battle and activates them. If they were already in
	/// battle, it returns before SetAI.
	/// </summary>
	public void Active(Player p)
	{
		if(_bench.ContainsValue(p))
		{
			_bench.Remove(p.data.ID);
		}
		if(_leave.ContainsValue(p))
		{
			_leave.Remove(p.data.ID);
		}
		
		p.gameObject.SetActive(true);
		
		if(_battle.ContainsValue(p))
		{
			return;
		}
		_battle.Add(p.data.ID, p);
		
		p.SetAI(true, true);
	}
	
	/// <summary>
	/// Remove does nothing if the player is not in battle, but Add throws if they are already on
	/// the bench. Control switches away if this was the controlled player.
	/// </summary>
	public void Rest(Player p)
	{
		_battle.Remove(p.data.ID);
		_bench.Add(p.data.ID, p);
		
		p.gameObject.SetActive(false);
		
		if(ResMgr.curCtrlPlayer == p)
		{
			SwitchPlayer();
		}
	}
	
	/// <summary>
	/// When roleReplacement is given, its transform stands in for the controlled player's position
	/// and rotation; other members use their own.
	/// </summary>
	public List<Record.ScnInfo.Role> GetScnRoleData(GameObject roleReplacement)
	{
		List<Record.ScnInfo.Role> rData = new List<Record.ScnInfo.Role>();
		
		foreach(Player p in _battle.Values)
		{
			Transform pTr = (p == ResMgr.curCtrlPlayer && roleReplacement ? roleReplacement.transform : p.myTr);
			rData.Add(new Record.ScnInfo.Role(p.m_Data.ID, pTr.position, pTr.rotation));
		}
		
		return rData;
	}
	
	/// <summary>
	/// The three loops differ only in the bBattle and bLeave flags. Each record stores m_ShowID,
	/// and an empty consumable slot is saved as 0.
	/// </summary>
	public List<Record.RoleInfo> GetRoleInfo()
	{
		List<Record.RoleInfo> ps = new List<Record.RoleInfo>();
		
		foreach(Player p in _battle.Values)
		{
			Record.RoleInfo ri = new Record.RoleInfo();
			
			ri.id = p.m_ShowID;
			ri.storyVar = p.storyVar;
			ri.bBattle = true;
			ri.bLeave = false;
			
			ri.curAttr = p.m_CurAttr;
			ri.comboAttr = p.m_ComboAttr;
			
			ri.equipIDs = p.m_Equip.GetData();
			ri.equipDevelops = p.m_Equip.GetDevelopData();
			ri.skillIDs = p.m_Skill.GetData();
			ri.skillDevelops = p.m_Skill.GetDevelopData();
			ri.cultivate = p.m_Cultivation.GetData();
			
			ri.drugID = p.drugCut ? p.drugCut.ID : 0;
			ri.dartsID = p.dartsCut ? p.dartsCut.ID : 0;
			ri.jieyaoID = p.jieyaoCut ? p.jieyaoCut.ID : 0;
			
			ps.Add(ri);
		}
		
		foreach(Player p in _bench.Values)
		{
			Record.RoleInfo ri = new Record.RoleInfo();
			
			ri.id = p.m_ShowID;
			ri.storyVar = p.storyVar;
			ri.bBattle = false;
			ri.bLeave = false;
			
			ri.curAttr = p.m_CurAttr;
			ri.comboAttr = p.m_ComboAttr;
			
			ri.equipIDs = p.m_Equip.GetData();
			ri.equipDevelops = p.m_Equip.GetDevelopData();
			ri.skillIDs = p.m_Skill.GetData();
			ri.skillDevelops = p.m_Skill.GetDevelopData();
			ri.cultivate = p.m_Cultivation.GetData();
			
			ri.drugID = p.drugCut ? p.drugCut.ID : 0;
			ri.dartsID = p.dartsCut ? p.dartsCut.ID : 0;
			ri.jieyaoID = p.jieyaoCut ? p.jieyaoCut.ID : 0;
			
			ps.Add(ri);	
		}
		
		foreach(Player p in _leave.Values)
		{
			Record.RoleInfo ri = new Record.RoleInfo();
			
			ri.id = p.m_ShowID;
			ri.storyVar = p.storyVar;
			ri.bBattle = false;
			ri.bLeave = true;

			ri.curAttr = p.m_CurAttr;
			ri.comboAttr = p.m_ComboAttr;
			
			ri.equipIDs = p.m_Equip.GetData();
			ri.equipDevelops = p.m_Equip.GetDevelopData();
			ri.skillIDs = p.m_Skill.GetData();
			ri.skillDevelops = p.m_Skill.GetDevelopData();
			ri.cultivate = p.m_Cultivation.GetData();
			
			ri.drugID = p.drugCut ? p.drugCut.ID : 0;
			ri.dartsID = p.dartsCut ? p.dartsCut.ID : 0;
			ri.jieyaoID = p.jieyaoCut ? p.jieyaoCut.ID : 0;
			
			ps.Add(ri);	
		}
		
		return ps;
	}
	
	/// <summary>
	/// SP and XP are truncated to int, so 57.8 is saved as 57.
	/// </summary>
	public Record.TeamInfo GetTeamInfo()
	{
		Record.TeamInfo ti = new Record.TeamInfo();
		
		ti.insafeArea = _inSafeArea;
		ti.teamSP = (int)_SP;
		ti.teamXP = (int)_XP;
		ti.killCount = m_KillCount;
		ti.maxCombo = m_MaxCombo;
		ti.lhCount = m_LingHunCount;
		ti.syCount = m_ShouYuanCount;
		
		ti.attrNG = m_NengGong;
		ti.attrDY = m_DanYao;
		ti.attrCJ = m_ChaJiu;
		ti.attrYL = m_YinLv;
		ti.attrSH = m_ShuHua;
		ti.attrZX = m_ZhanXing;
		ti.attrQi = m_Qi;
		ti.attrRC = m_RenChi;
		ti.attrZH = m_ZhiHui;
		ti.attrYQ = m_YongQi;
		
		ti.finishQuestCount = quest.finishCount;
		
		ti.bagItems = bag.GetItemsData();
		ti.bagOnceItems = bag.GetOnceItemsData();
		ti.teamEquipDevelops = bag.GetTeamEquipDevelopData();
		
		ti.waitList = quest.GetWaitData(); 
		 
		ti.historyList = quest.GetHistoryData(); 
		 
		ti.adeptDanYaoList = tupu.GetData();
		
		ti.portalList = portal.GetData();
		
		return ti;
	}
	
	/// <summary>
	/// Restores team counters and sub-objects only; the player roster is not touched here.
	/// </summary>
	public void SetTeamInfo(Record.TeamInfo ti)
	{
		_inSafeArea = ti.insafeArea;
		_SP = ti.teamSP;
		_XP = ti.teamXP;
		m_KillCount = ti.killCount;
		m_MaxCombo = ti.maxCombo;
		m_LingHunCount = ti.lhCount;
		m_ShouYuanCount = ti.syCount;
		
		m_NengGong = ti.attrNG;
		m_DanYao = ti.attrDY;
		m_ChaJiu = ti.attrCJ;
		m_YinLv = ti.attrYL;
		m_ShuHua = ti.attrSH;
		m_ZhanXing = ti.attrZX;
		m_Qi = ti.attrQi;
		m_RenChi = ti.attrRC;
		m_ZhiHui = ti.attrZH;
		m_YongQi = ti.attrYQ;
		
		bag.SetData(ti.bagItems, ti.bagOnceItems, ti.teamEquipDevelops);
		
		quest.SetData(ti.finishQuestCount, ti.waitList, ti.historyList);
		tupu.SetData(ti.adeptDanYaoList);
		portal.SetData(ti.portalList);
	}
}
