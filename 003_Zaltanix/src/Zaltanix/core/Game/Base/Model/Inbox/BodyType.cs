/*
 * Inbox message body: a possibly translated text, an optional gacha prize loot array, and
 * free-form string pairs.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Lang;
using UnityEngine;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class BodyType
    {
        public TextType text;
        public GachaPrizesModel[] loot;
        public Dictionary<string, string> extra = new Dictionary<string, string>();
    }
}
