/*
 * Keeps one master data table as a list of rows of type U, filled either from a parsed ArrayList
 * of rows or by copying the rows of a cached instance of the same table type. Both load paths
 * clear the old rows first and then call OnDataLoaded. Subclasses can therefore rebuild their
 * lookups in one place whichever path ran.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Models
{
	[System.Serializable]
	public abstract class MasterDataCached<T, U> : WebModelBaseCached<T>
		where T : MasterDataCached<T, U>
		where U : WebModelBase
	{
		protected List<U> Datas = new List<U>();

		protected MasterDataCached()
		{
		}

		// そのmasterDataのすべての要素（U型）がロードされた時に 各masterdataクラス(cards,stonesなど)で実行される
		protected virtual void OnDataLoaded()
		{
		}

		// 各masterData（cardsやstoneなど）から要素を取得する時
		protected override void LoadDataFromArrayList(ArrayList list)
		{
			if(Datas == null)
			{
				Datas = new List<U>();
			}

			Datas.Clear();
			Datas.Capacity = list.Count;
			for(int i=0; i < list.Count; ++i)
			{
				ArrayList data = list[i] as ArrayList;
				// U needs a public parameterless constructor for Activator.CreateInstance; an
				// element that is not an ArrayList reaches LoadData as null.
				U item = Activator.CreateInstance<U>();
				item.LoadData(data);
				Datas.Add(item);
			}

			this.OnDataLoaded();
		}

		// キャッシュからマスターデータを読み込む処理
		protected override void OnLoadDataFromCache(T cachedObj)
		{
			if(Datas == null)
			{
				Datas = new List<U>();
			}
			Datas.Clear();
			if(cachedObj.Datas != null)
			{
				Datas.AddRange(cachedObj.Datas);
			}
			this.OnDataLoaded();
		}
	}
}
