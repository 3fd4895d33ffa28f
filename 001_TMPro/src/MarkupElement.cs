/*
 * An internal struct whose only state is a private TexturePacker_JsonArray.Meta value.
 */
using UnityEngine;
using System.CodeDom;
using TMPro.SpriteAssetUtilities;

namespace TMPro
{
    internal struct MarkupElement
    {
        private TexturePacker_JsonArray.Meta m_Attributes;
    }
}
