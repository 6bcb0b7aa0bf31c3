/*
 * A backend with no effect: every override has an empty body. Requests made through it do nothing,
 * and their callers' delegates are never called.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.drarivel.medialist
{
	public class UEMediaList : AMediaList
	{
		
		public override void onActionCallback (int callid, string data)
		{
		}
		
		public override void setCallbackObjectName (string obj, string callback)
		{
		}
		
		public override void forceUpdate ()
		{
		}
		
		// List with filter query
		public override void getItemsAsync (int callid, MediaType type, string id, OnJsonResult onResult)
		{
		}
		
		// retrieve thumbnail
		public override void getThumbnailAsync (int callid, MediaType type, string id, OnBinaryResult onResult)
		{
		}
		
		// retrieve original image
		public override void getImgDataAsync (int callid, string id, OnBinaryResult onResult)
		{
		}

	}
}
