using UnityEngine;
public enum DortanorInspectorType {NONE /*无*/, LABEL /*文本*/, TAG /*TAG*/, BUTTON /*事件按钮*/, HIDE /*隐藏属性*/
    , BOX_START /*盒子起点*/, BOX_END /*盒子终点*/, BAR /*分割条*/}
/// <summary>
/// ALL and POS_ROT are bit unions of POS, ROT and SCALE, so ALL is 7 and POS_ROT is 3.
/// </summary>
public enum ResetLocalType {NONE, ALL = POS | ROT | SCALE, POS = 0x1, ROT = 0x2, SCALE = 0x4, POS_ROT = POS | ROT /*3*/}
