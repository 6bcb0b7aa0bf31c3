/*
 * Holds nine loading-screen tip messages in a public array on a Manager<LoadManager> subclass,
 * with no behavior of its own.
 */
using UnityEngine;

public class LoadManager : Manager<LoadManager>
{
	//加载中提示语
	public string[] LoadStr=new string[] {"飞船遇到阻力气流，速度变缓，请稍等...",
		"伦家也想飞快嘛~可是伦家有点累嘛...",
		"报告报告！飞船遇阻已减速，尝试加速中",
		"报告船长，前方遇到不明飞行物，需要変更航道，降落时间未知",
		"一艘小飞船呀，飞在太空中呀，飞呀~飞呀...",
		"快飞( ⊙ o ⊙ )！伦家的爱人在星系都等急了",
		"快！快！快！我要着落，我要着落！我要着落啊...",
		"破飞船，飞的那么慢！我要换飞船！",
		"伦家肚子饿了！不要烦伦家!"};

	
}
