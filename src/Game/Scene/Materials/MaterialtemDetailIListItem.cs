/*
 * A MonoBehaviour for material detail list rows that exposes a parameterless SetItemData method.
 */
using System.Xml.Serialization;
using UnityEngine;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Materials
{
    public class MaterialtemDetailIListItem : MonoBehaviour
    {
        public void SetItemData()
        {
        }
    }
}
