/*
 * Keeps the camel-case naming of its base resolver but gives any type that is, or implements,
 * IDictionary<,> an array contract. Json.NET then writes such dictionaries as arrays of entries
 * instead of JSON objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Bears;
using DRARITEC.State;
using DRARITEC.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

public class DictionaryFriendlyContractResolver : CamelCasePropertyNamesContractResolver {
	protected override JsonContract CreateContract(Type objectType) {
		if (objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(IDictionary<,>)) {
			// Force dictionary to be serialized as an array of arrays
			return new JsonArrayContract(objectType);
		}
 
		// Lets see if subtype derrives from IDictionary<,>
		if (objectType.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>))) {
			// Catches concrete dictionary types such as Dictionary<,> and ObjectState. Their own
			// generic definition is not IDictionary<,>, so the first check misses them.
			return new JsonArrayContract(objectType);
		}
          
		return base.CreateContract(objectType);
	}
}
