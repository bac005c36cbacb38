/*
 * Plays a reward animation in which heart icons fly to a progress bar. PlayFlyCupAnimEvent clones
 * a heart template once per heart, tweens each clone to the RewardBar with iTween, and plays a
 * sound and a particle effect after two seconds. When the last heart lands, the clones are
 * destroyed and the bar animates from iRedHeartStart toward iRedHeartEnd out of iTotal; these
 * static values are read here but not set. A filled bar ends with the Lua call
 * FinishCtrl.OnChestOpen; otherwise FinishCtrl.OnHeartAdded runs half a second after the bar
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedHeartFlyAnimCtrl : MonoBehaviour {

	public static int iRedHeartStart;
	public static int iRedHeartEnd;
	public static int iTotal;

	public float fFlyTime = 2.0f;
	public iTween.EaseType eFlyType = iTween.EaseType.easeOutQuart;
	public float delayTime = 0f;

	List<GameObject> cupObjs = new List<GameObject>();

	public Vector2 randomHeartRange = new Vector2(200f,200f);

	public Vector3 bigScale = new Vector3(1f, 1f, 1f);

	public static int pbStartBaseCount = 0;

	public float scaleTime = 1f;

	private GameObject heart;

	private GameObject heartImg;

	void OnEnable()
	{
		// Both lookups run on each enable, and PlayFlySingleHeartAnim clones this heart object.
		heart = gameObject.transform.Find("HeartContent/star1003").gameObject;
		heartImg = gameObject.transform.FindDeepChildByName("HeartImg").gameObject;
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void PlayFlyCupAnimEvent(int iAddCups)
	{
		// All hearts share the same delay and fly time, so they travel together. Only the last one
		// carries the completion callback, so with zero hearts the bar never updates, though the
		// sound still plays.
		for (int i = 0; i < iAddCups; i++)
		{
			this.PlayFlySingleHeartAnim(this.delayTime, i == iAddCups - 1);
		}
		StartCoroutine(DelayPlaySoundEffect());
	}

	IEnumerator DelayPlaySoundEffect()
	{
		// The fixed two seconds matches the default fFlyTime but does not follow changes to it.
		yield return new WaitForSeconds(2f);
		LuaFramework.LuaHelper.GetSoundManager().PlaySoundEffect("comein.mp3", "SoundEffect");
		GameObject prefab = LuaFramework.LuaHelper.GetResManager().GetParticleSystem("VFX/VFX_Prefabs/Start3_7");
		Transform effect = GameObject.Instantiate<Transform>(prefab.transform, heartImg.transform);
		effect.ChangeLayerOnSelfAndChildren(LayerMask.NameToLayer("UI"));
		effect.localPosition = Vector3.zero;
	}
	
	// 播放一个爱心飞行动画
	public void PlayFlySingleHeartAnim(float fDelay, bool bIsLast)
	{
		// No hearts are spawned while the bar exists but is hidden in the hierarchy.
		if(gameObject.transform.Find("ChestContent/RewardBar") != null && !gameObject.transform.Find("ChestContent/RewardBar").gameObject.activeInHierarchy)
		{
			return;
		}

		float fRandomX = UnityEngine.Random.Range(-randomHeartRange.x, randomHeartRange.x);
		float fRandomY = UnityEngine.Random.Range(-randomHeartRange.y, randomHeartRange.y);

		GameObject heartobjNew = GameObject.Instantiate(heart, gameObject.transform, true);
		// The offset is random within the range on each axis, for example within ±200 with the
		// default range.
		heartobjNew.transform.localPosition = new Vector3(heart.transform.localPosition.x + fRandomX, heart.transform.localPosition.y + fRandomY);
		heartobjNew.SetActive(true);
		heartobjNew.transform.localScale = bigScale;
			
		cupObjs.Add(heartobjNew);


		Vector3 barPosition = gameObject.transform.Find("ChestContent/RewardBar").position;
		Hashtable ht = new Hashtable();
		ht.Add("position", barPosition);
		ht.Add("delay", fDelay);
		ht.Add("time", fFlyTime);
		if (bIsLast)
		{
			// iTween calls this method by name on this GameObject when the tween ends.
			ht.Add("oncomplete", "OnCompletePlayLastFlyCupAnimEvent");
			ht.Add("oncompletetarget", gameObject);
		}

		ht.Add("easeType", eFlyType);
		iTween.MoveTo(heartobjNew, ht);
	}

	// 最后一个爱心飞行到Bar上播放动画后会调用该方法
	public void OnCompletePlayLastFlyCupAnimEvent()
	{
		foreach (GameObject obj in cupObjs)
		{
			obj.SetActive(false);
			Destroy(obj);
		}
		cupObjs.Clear();

		// The target is capped at iTotal: start 8, end 12 and total 10 animate 8 to 10 and then
		// open the chest.
		if (iRedHeartEnd >= iTotal)
			PlayCupProgressOpenChestAnim(iRedHeartStart, iTotal, iTotal);
		else
			PlayCupProgressAnim(iRedHeartStart, iRedHeartEnd, iTotal);
	}

	private void PlayCupProgressOpenChestAnim(int start, int end, int total)
	{
		var bar = gameObject.transform.Find("ChestContent/RewardBar").gameObject.GetComponent<ProgressBar>();
		Debug.Log(string.Format(" some data iRedHeartStart:{0},iRedHeartEnd:{1},iTotal:{2}", iRedHeartStart, iRedHeartEnd, iTotal));
		bar.StarGrowAnimationChangePrecentShow(start, end, total, pbStartBaseCount);
		// Each call adds another handler to the bar's OnAnimEnd event.
		bar.OnAnimEnd += OnOpenChestEvent;
	}

	private void OnOpenChestEvent(GameObject animObj)
	{
		Debug.Log("open chest bonus");
		// 心心加满，开宝箱
		LuaFramework.Util.CallMethod("FinishCtrl", "OnChestOpen");
	}

	private void PlayCupProgressAnim(int start, int end, int total)
	{
		var bar = gameObject.transform.Find("ChestContent/RewardBar").gameObject.GetComponent<ProgressBar>();
		Debug.Log(string.Format(" some data iRedHeartStart:{0},iRedHeartEnd:{1},iTotal:{2}", iRedHeartStart, iRedHeartEnd, iTotal));
		bar.StarGrowAnimationChangePrecentShow(start, end, total, pbStartBaseCount);
		bar.OnAnimEnd += OnHeartGrowEvent;
	}
	
	// 爱心增加后
	private void OnHeartGrowEvent(GameObject animObj)
	{
		StartCoroutine(DelayCallEndEvent());
	}

	IEnumerator DelayCallEndEvent()
	{
		yield return new WaitForSeconds(0.5f);
		LuaFramework.Util.CallMethod("FinishCtrl", "OnHeartAdded");
	}
}
