/*
 * Character warehouse that links each character to its evolution target, which it looks up in this
 * same warehouse by the template's evolution_target id.
 */
using UnityEngine;
using zaltanix.corebase;
using zaltanix.core.model.character;

namespace zaltanix.corebase
{
    /// <summary>
    /// <para>Manages character warehouse</para>
    /// </summary>
    public class CharacterWarehouse : DataWarehouse<Character>
    {
         protected override bool ResolveReferences(Character model)
        {
            var isValid = true;

            // Without an id the model stays valid; a target that is not found is still assigned,
            // as null, and marks the model invalid.
            if (!string.IsNullOrEmpty(model.Template.evolution_target)) {
                var evolutionTargetModel = Find(model.Template.evolution_target);
                if (evolutionTargetModel == null)
                    isValid = false;
                model.EvolutionTarget = evolutionTargetModel;
            }
            return isValid;
        }
    }
}
