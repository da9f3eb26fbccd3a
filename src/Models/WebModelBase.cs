/*
 * Base for the data models: it fills public properties from a decoded JSON object by reflection,
 * matching each key to a property name. Nested objects and lists of objects become new model
 * instances filled the same way, recursively. Positional array rows go to LoadData(ArrayList),
 * which does nothing here and is overridden by the master row classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Models
{
	/// <summary>
	/// 単純なモデル
	/// </summary>
	[System.Serializable]
	public abstract class WebModelBase
	{
		public virtual void LoadData(ArrayList data)
		{
			// 空実装
		}

		/// <summary>
		/// 値取得実装
		/// </summary>
		/// <param name="data">データ</param>
		public virtual void LoadData(Hashtable data)
		{
			if( null == data ) { return; }

			// 各フィールドのセット
			foreach( var element in data )
			{
				var keyValue = (DictionaryEntry)element;
				var fieldName = keyValue.Key.ToString();

				// Keys with no public instance property of the same name are ignored, and the name
				// match is case-sensitive.
				var prop = GetType().GetProperty( fieldName , BindingFlags.Instance | BindingFlags.Public );

				if( null != prop ) {
					// The property type must derive from WebModelBase and have a parameterless
					// constructor, or the cast or creation fails.
					if( keyValue.Value is Hashtable ) {
						var type = prop.PropertyType;
						var submodel = (WebModelBase)Activator.CreateInstance(type);
						submodel.LoadData(keyValue.Value as Hashtable);
						setPropertyValue(prop, submodel);
					}else if( keyValue.Value is ArrayList ) {
						var values = keyValue.Value as ArrayList;
						var type = prop.PropertyType;
						//あくまで登録されてるプロパティーがListのときのみ
						//あとは考えもの
						if(type.GetGenericArguments().Length > 0 ) {
							var value_type = type.GetGenericArguments()[0];
							var list = createList(value_type);
							foreach( var value in values ) {
								// Strings are tested before IsClass because string is itself a
								// class and must not be loaded as a model.
								if( value is string ) {
									list.Add(Convert.ToString(value));
								}else if( value_type.IsClass ) {
									var data_model = (WebModelBase)Activator.CreateInstance(value_type);
									data_model.LoadData(value as Hashtable);
									list.Add(data_model);
								} else if (value is long) {
									// Integers are narrowed to int, so a value beyond the int
									// range throws OverflowException.
									list.Add(Convert.ToInt32(value));
								} else if (value is uint) {
									list.Add(Convert.ToInt32(value));
								} else {
									list.Add(value);
								}
							}
							setPropertyValue(prop,list);
						}
					} 
					else if( keyValue.Value is long) 
					{
						// A long value keeps its width only for long properties. Every other
						// target gets an int and is skipped below unless the property is int.
						if( prop.PropertyType == typeof(long))
						{
							setPropertyValue(prop, Convert.ToInt64(keyValue.Value));
						} else 
						{
							setPropertyValue(prop, Convert.ToInt32(keyValue.Value));
						}
					}
					else if (keyValue.Value is uint )
					{
						setPropertyValue(prop, Convert.ToInt32(keyValue.Value));
					}
					else
					{
						setPropertyValue(prop, keyValue.Value);
					}
				}
			}

		}

		private void setPropertyValue( PropertyInfo property, object value ) {
			if( null == value )
				return;

			// The value is set only when its runtime type equals the property type exactly. A
			// mismatch, such as a double for an int property or null, leaves the property
			// unchanged without error.
			if( value.GetType() == property.PropertyType )
				property.SetValue( this , value , null );
		}

		public IList createList(Type elementType) {
			Type genericListType = typeof(List<>).MakeGenericType(elementType);
			return (IList)Activator.CreateInstance(genericListType);
		}
	}
}
