/*
 * Shows a research figure in a separate camera's render texture. Show loads the figure prefab by
 * ID and parents it under the container for its tier. It then swaps in colour or grey materials
 * and plays that container's animation. Both Show and Hide call Clean, so at most one spawned
 * figure exists at a time.
 */
using System;
using Zaltanix.IdleMarket.Model;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Utils
{
    public class EpicResearchCamera : MonoBehaviour
    {
        [Inject]
        private MarketGameStaticModel _gameStaticModel;
        [SerializeField]
        private Camera _epicResearchCamera;
        [SerializeField]
        private Animation[] _tierContainers;
        [SerializeField]
        private MeshRenderer[] _tierContainersRenderers;
        [SerializeField]
        private Material _toonMaterialColor;
        [SerializeField]
        private Material _toonMaterialGrey;
        [SerializeField]
        private Material[] _shadowColorMaterials;
        [SerializeField]
        private Material[] _shadowGreyMaterials;

        /// <summary>
        /// The spawned figure instance, owned by this component and destroyed in Clean.
        /// </summary>
        private GameObject _researchGameObject;

        private Zaltanix.IdleMarket.PremiumResearch.PremiumResearchStaticModel _staticModel;

        public void Show(string epicResearchID, bool isGreyScale)
        {
            // Cleaning first destroys any figure from an earlier Show before the new one is
            // spawned.
            Clean();
            this.gameObject.SetActive(true);
            SetCharacter(epicResearchID, isGreyScale);
        }
        
        public void Hide()
        {
            this.gameObject.SetActive(false);
            Clean();
        }

        private void Clean()
        {
            if(_researchGameObject != null)
            {
                Destroy(_researchGameObject);
            }
            _researchGameObject = null;
            _staticModel = null;
        }

        public RenderTexture GetRenderTexture()
        {
            return _epicResearchCamera != null ? _epicResearchCamera.targetTexture : null;
        }

        private void SetCharacter(string epicResearchID, bool isGreyscale = false)
        {
            _staticModel = _gameStaticModel.GetResearch(epicResearchID);
            // The prefab comes from Resources by the lower-cased ID, e.g. "R1" loads
            // "ThemePark/Figures/r1".
            GameObject prefab = Resources.Load<GameObject>("ThemePark/Figures/" + epicResearchID.ToLower());
            if(prefab == null)
            {
                Debug.LogError("No prefab with name " + epicResearchID + " found in resources.");
                // _staticModel stays set here although no figure was spawned.
                return;
            }
            
            _researchGameObject = GameObject.Instantiate(prefab);

            // The tier is clamped to the container range: with three containers, tier 5 becomes 2
            // and tier -1 becomes 0.
            int clampedTier = Mathf.Clamp(_staticModel.tier, 0, _tierContainers.Length - 1);

            MeshRenderer rendererComponent = _researchGameObject.GetComponent<MeshRenderer>();
            SetMaterials(rendererComponent, isGreyscale, clampedTier);

            ActivateTier(clampedTier);

            Transform transform = _researchGameObject.transform;
            transform.SetParent(_tierContainers[clampedTier].transform);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            _tierContainers[clampedTier].Play();
            
        }

        private void SetMaterials(MeshRenderer renderer, bool isGreyscale, int tier)
        {
            // The tier is clamped again to the length of the shadow arrays, which may differ from
            // the number of containers.
            int clampedTier = Mathf.Clamp(tier, 0, _shadowColorMaterials.Length - 1);

            // Renderer.materials returns a copy of the array, so the edits only take effect when
            // it is assigned back.
            Material[] materials = renderer.materials;
            if(isGreyscale)
            {
                // Slot 0 takes the toon material. Slot 1, if present, takes the shadow material
                // for the tier.
                materials[0] = _toonMaterialGrey;
                if(materials.Length >= 2)
                {
                    materials[1] = _shadowGreyMaterials[clampedTier];
                }
            }
            else
            {
                materials[0] = _toonMaterialColor;
                if(materials.Length >= 2)
                {
                    materials[1] = _shadowColorMaterials[clampedTier];

                }
            }

            renderer.materials = materials;

            // This index is the container-clamped tier passed in by SetCharacter, not the shadow
            // clamp above.
            _tierContainersRenderers[tier].material = isGreyscale ? _toonMaterialGrey : _toonMaterialColor;
        }

        private void ActivateTier(int clampedTier)
        {
            // Every container is hidden first, so only the chosen tier's container stays active.
            foreach(Animation anim in _tierContainers)
            {
                anim.gameObject.SetActive(false);
            }
            _tierContainers[clampedTier].gameObject.SetActive(true);
        }
    }
}
