/*
 * Holds the saved dress-code state as a list of generic property entries under the state name
 * DressCodesState; the model type wraps it for state storage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace TabTale.Zenmenia
{
	public class DressCodesStateData : IStateData
	{
		public List<GenericPropertyData> dressCodes = new List<GenericPropertyData>();
		public string GetStateName() { return "DressCodesState"; }
		public string ToLogString() {
			return string.Format("DressCodesStateData: dresscodes:{0}", dressCodes.ArrayString());
		}
		public IStateData Clone() {
			// Builds a new list, so adding or removing entries on the clone leaves the original
			// list unchanged.
			return new DressCodesStateData { dressCodes = new List<GenericPropertyData>(dressCodes.Clone() as IEnumerable<GenericPropertyData>)
			};
		}
	}
	
	public class DressCodesStateModel : StateModel<DressCodesStateData>
	{ }
}
