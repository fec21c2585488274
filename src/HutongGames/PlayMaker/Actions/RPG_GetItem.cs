/*
 * Gives the player an item. It plays an optional clip at the camera and inserts the item into the
 * team bag. When bCenterTip is on, it also shows a centre tip and can hold off Finish by
 * finishDelay seconds through CoroutineMgr.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("玩家获得物品.")]
	[ActionCategory("0RPG_New")]
    [ActionTarget(typeof(Player), "gameObject", true)]
    public class RPG_GetItem : FsmStateAction
	{
        [Tooltip("获得的物品")]
		[RequiredField]
        public ItemData item;
        [Tooltip("音效")]
        public AudioClip clip;
        [Tooltip("获得物品数量")]
		[RequiredField]
        public FsmInt num = 1;
        [Tooltip("物品数量是否随机")]
        public FsmBool randNum = false;
		[RequiredField]
		public FsmBool bCenterTip = true;
        [Tooltip("显示时间")]
		public FsmFloat duration = 3f;
		public FsmFloat finishDelay = 0;
        [Tooltip("提示")]
        public FsmString tipPre = "获得 ";

        public override void OnEnter()
        {
            if(clip)
                AudioSource.PlayClipAtPoint(clip, ResMgr.curCam.transform.position, 1);
			// With randNum set, the count comes from Unity's integer Random.Range, whose upper
			// bound is excluded, so num 3 gives 1 or 2.
			int getnum = randNum.Value ? Random.Range(1, num.Value) : num.Value;
            Singleton<Team>.Get.bag.Insert(item.ID, getnum, Bag.Resean.返包);
            
            if (bCenterTip.Value)
            {
                ResMgr.ShowCenterTip(tipPre.Value + item.GetCenterTip(getnum), duration.Value, true, false, TextAnchor.MiddleCenter);
                // finishDelay applies only when the tip is shown; without a tip the action
                // finishes at once.
                if (finishDelay.Value > 0)
                {
                    Singleton<CoroutineMgr>.Get.Invoke(() =>
                    {
	                    Finish();
                    }, finishDelay.Value);
                }
                else
                {
	                Finish();
                }
            }
            else
            {
                Finish();
            }
		}
	}
}
