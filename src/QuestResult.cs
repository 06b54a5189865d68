using UnityEngine;

/// <summary>結果画面の情報</summary>
[System.Serializable]
public class ResultUI
{
	public GameObject[]				resultTweens;
	public System.Collections.Generic.List<TweenPosition> resultTweenPositions;
	public UIProgressBar exp_slider;
	public UILabel			exp_num;
	public UILabel			exp_next_num;
	public UILabel			gold_num;
	public ParticleSystem	gold_effect;
	public MissionStars[]	missions;
	public Texture2D[]		rareIcon;
	public GameObject		new_effect;
	public UIMonsterStatus[]		monsterIcon;
	public UIItemStatus[]	itemIcon;
	public UIProfileStatus	support;
	public UIProfileStatus	member1;
	public UIProfileStatus	member2;
	public UILabel			get_gacha_point;
	public UILabel			gacha_point;
}

[System.Serializable]
public class MissionStars
{
	public GameObject		background;
	public GameObject		star_clear;
	public Animation		effect;
	public ParticleSystem	star_effect;
	public UILabel			mission;
}
