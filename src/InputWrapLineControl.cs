/*
 * Moves focus through an ordered list of inputs: OnDilogEvt, given one of the inputs, selects the
 * input that follows it in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputWrapLineControl : MonoBehaviour
{
	/// <summary>
	/// 居然有需要设置多regis的
	/// </summary>
	public List<UIInput> Inputs;

    // Use this for initialization
    void Start()
    {
		
	}
	public void OnDilogEvt(UIInput target)
	{
		if (Inputs.Contains(target))
		{
			var nextIndex=Inputs.IndexOf(target)+1;
			// The last input has no successor, so nothing is selected.
			if(Inputs.Count>nextIndex)
			{
				Inputs[nextIndex].isSelected =true;
			}
		}
	}
}
