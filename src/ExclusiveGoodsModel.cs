using UnityEngine;

/// <summary>
/// Plain data for one featured item; Count holds the like count used for ranking.
/// </summary>
public class ExclusiveGoodsModel {
    public int ID { get; set; }  //ID
    public string ObjectName { get; set; } //物体名,对应ID
    public string GoodsName { get; set; } //物品名
    public string PersonName { get; set; } //人物名
    public int GabinID { get; set; } //对应小黑屋ID
    public int Score { get; set; } //分数
    public string Description { get; set; } //信息简介
    public string TakedDes { get; set; }//取走后的描述
    public string PicPath { get; set; }  //文字图片路径
    public string TakedPicPath { get; set; }  //取走后文字图片路径
    public bool UnlockFlag { get; set; } // 是否解锁小黑屋
    public int Count { get; set; } //浏览喜欢数;
    public string GoodsSpriteName { get; set; } //专属单品对应小黑屋对应的Sprite
}
