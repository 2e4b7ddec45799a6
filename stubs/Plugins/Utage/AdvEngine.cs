// Stand-in for the Utage scenario engine's AdvEngine: plays a scenario by name, showing no text, and reports its end a frame later.
using System;
using System.Collections;
using UnityEngine;

namespace Utage
{
	public class AdvEngine : MonoBehaviour
	{
		/// <summary>
		/// Called when the scenario started by Play has ended.
		/// </summary>
		public event Action<AdvEngine> OnEndScenario;

		public string ScenarioName { get; private set; }

		public void Play(string scenarioName)
		{
			ScenarioName = scenarioName;
			StartCoroutine(PlayScenario());
		}

		IEnumerator PlayScenario()
		{
			yield return null;
			if (OnEndScenario != null)
			{
				OnEndScenario(this);
			}
		}
	}
}
