/*
 * Drives a gacha opening whose flow lives in a PlayMaker state machine. Play stores the prizes,
 * spawns the machine prefab and binds this controller to every GachaAction in the FSM. Those
 * actions then call back into ShowPrize, ShowMenu, ShowMoneyData and the matching hide methods.
 * The current prize index is the FSM variable PrizeIndex, so C# and the FSM share one value. When
 * a prize's research is already at max level, spare tokens become money added to the market. The
 * FSM ends a run through OnPlayMakerLastPrizeFinished and OnPlayMakerFinished, which fire the
 * caller's callbacks once and put the market audio back.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.UI;
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Gacha
{
    public class GachaAnimationController : MonoBehaviour
    {
        [SerializeField] PlayMakerFSM _playMaker;
        [SerializeField] GachaOpeningMenu _menu;
        [SerializeField] Transform _figureContainer = null;
        [SerializeField] MeshFilter _baseMesh = null;
        [SerializeField] Transform _machineContainer = null;
        [SerializeField] MeshFilter _ballMesh = null;
        /// <summary>
        /// Indexed by research tier; ShowBase, ShowBall and ShowParticles clamp the tier into each
        /// array's range.
        /// </summary>
        [SerializeField] ParticleSystem[] _particlesByTier = null;
        [Header("Resources")]
        [SerializeField] Mesh[] _baseMeshByTier = null;
        [SerializeField] Mesh[] _ballMeshByTier = null;

        [Inject] private DiContainer _container = null;
        [Inject] private MarketGameStaticModel _staticModel = null;
        [Inject(Id = "localplayer")] private MarketGameDynamicModel _dynamicModel = null;
        [Inject] private PremiumResearchesBackup _researchesBackup = null;
        [Inject] private MarketSystem _marketSystem = null;
        [Inject] private AudioSystem _audioSystem = null;

        /// <summary>
        /// Prizes of the current run; null between runs, which makes HasPrize false and
        /// CurrentPrize null.
        /// </summary>
        private zaltanix.coreserver.calls.gachas.GachaPrizesModel[] _prizes = null;
        /// <summary>
        /// Spawned from Resources: the figure is destroyed by HidePrize and the machine by Stop.
        /// </summary>
        private GameObject _figure = null;
        private GameObject _machine = null;

        /// <summary>
        /// Caller callbacks, each set to null right after it is invoked, so each fires at most once
        /// per Play.
        /// </summary>
        private System.Action _onFinished = null;
        private System.Action _onLastPrizeFinished = null;

        /// <summary>
        /// Running tweens kept so FinishMenuSequenceInstantly and FinishMoneySequenceInstantly can
        /// complete them; each tween's own last callback sets its field back to null.
        /// </summary>
        private Sequence _menuSequence = null;
        private Sequence _moneySequence = null;

        /// <summary>
        /// Backed by the FSM int PrizeIndex. If that variable is missing, reads return 0 and writes
        /// are ignored.
        /// </summary>
        public int CurrentPrizeIndex
        {
            get => _playMaker.Fsm.GetFsmInt("PrizeIndex")?.Value ?? 0;
            private set
            {
                var prizeIndex = _playMaker.Fsm.GetFsmInt("PrizeIndex");
                if (prizeIndex == null)
                    return;

                prizeIndex.Value = value;
            }
        }

        /// <summary>
        /// Returns null when no prizes are set or the FSM index is outside the array, for example
        /// index 3 with three prizes.
        /// </summary>
        public zaltanix.coreserver.calls.gachas.GachaPrizesModel CurrentPrize
        {
            get
            {
                if (_prizes == null)
                    return null;

                if (CurrentPrizeIndex < 0)
                    return null;

                if (CurrentPrizeIndex >= _prizes.Length)
                    return null;

                return _prizes[CurrentPrizeIndex];
            }
        }

        /// <summary>
        /// Money granted by the latest ShowPrize, or 0 if that research was below max level; read
        /// by ShowMoneyData and the HasMoneyFromTokens action.
        /// </summary>
        public double MoneyFromTokens { get; private set; }

        /// <summary>
        /// Stores the container used to inject FSM actions and prepares the menu. It calls Stop so
        /// the FSM object starts inactive with no prizes.
        /// </summary>
        public void Initialize(DiContainer container)
        {
            _container = container;
            _menu.Initialize();

            Stop();
        }

        /// <summary>
        /// Audio is switched first, then state is stored and the FSM object activated. The machine
        /// is spawned, and finally every action is injected and bound before the FSM runs its
        /// states.
        /// </summary>
        public void Play(zaltanix.coreserver.calls.gachas.GachaPrizesModel[] prizes, EGachaMachine machine, System.Action onLastPrizeFinished = null, System.Action onFinished = null)
        {
            PrepareAudioForGacha();
            _prizes = prizes;
            _onLastPrizeFinished = onLastPrizeFinished;
            _onFinished = onFinished;

            _playMaker.gameObject.SetActive(true);

            // A background tap is forwarded to the FSM as the Tap event.
            _menu.onBackgroundClicked = OnBackgroundClicked;

            // The index is reset through the FSM variable, so the machine begins at the first
            // prize.
            CurrentPrizeIndex = 0;

            // A missing machine prefab only logs an error; the run continues without a machine
            // model.
            string fullPrefabPath = GenerateMachinePrefabPath(machine);
            GameObject machinePrefab = Resources.Load<GameObject>(fullPrefabPath);

            if(machinePrefab != null)
            {
                _machine = GameObject.Instantiate<GameObject>(machinePrefab, _machineContainer);
                _machine.transform.localPosition = Vector3.zero;
                _machine.transform.localRotation = Quaternion.identity;
            }
            else
            {
                Debug.LogError($"#Gachas# Missing prefab for gacha machine type {machine} at path {fullPrefabPath}");
            }

            // Each action in each state gets its dependencies from the container. GachaAction
            // subclasses also receive this controller through Initialize, which their OnEnter code
            // depends on.
            foreach (FsmState state in _playMaker.Fsm.States)
            {
                foreach (FsmStateAction action in state.Actions)
                {
                    _container.Inject(action);
                    if (action is GachaAction gachaAction)
                        gachaAction.Initialize(this);
                }
            }
        }
        /// <summary>
        /// Deactivates the FSM, drops the tap handler and the prizes, and resets the index. It
        /// destroys the spawned machine if there is one.
        /// </summary>
        private void Stop()
        {
            _playMaker.gameObject.SetActive(false);
            _menu.onBackgroundClicked = null;

            _prizes = null;
            CurrentPrizeIndex = 0;

            if (_machine != null)
            {
                Destroy(_machine);
            }
        }
        /// <summary>
        /// Called from the FSM; the callback is cleared after running, so a repeated call does
        /// nothing.
        /// </summary>
        public void OnPlayMakerLastPrizeFinished()
        {
            _onLastPrizeFinished?.Invoke();
            _onLastPrizeFinished = null;
        }
        /// <summary>
        /// Stop runs before the caller's callback, so by then the prizes are already cleared and
        /// the machine destroyed; audio is put back last.
        /// </summary>
        public void OnPlayMakerFinished()
        {
            Stop();

            _onFinished?.Invoke();
            _onFinished = null;

            ReanudeAudioFromGacha();
        }

        private void OnBackgroundClicked() => _playMaker.Fsm.Event("Tap");

        /// <summary>
        /// True only for an index in 0..Length-1 of the current prizes; for example, index 2 of
        /// three prizes is valid and index 3 is not.
        /// </summary>
        public bool HasPrize(int prizeIndex)
        {
            if (_prizes == null)
                return false;

            if (prizeIndex < 0)
                return false;

            if (prizeIndex >= _prizes.Length)
                return false;

            return true;
        }

        /// <summary>
        /// Returns null for any index HasPrize rejects.
        /// </summary>
        public zaltanix.coreserver.calls.gachas.GachaPrizesModel GetPrize(int index)
        {
            if (!HasPrize(index))
                return null;

            return _prizes[index];
        }

        /// <summary>
        /// Maps each machine type to a prefab under the machines folder in Resources; any other
        /// enum value returns only the folder prefix.
        /// </summary>
        public string GenerateMachinePrefabPath(EGachaMachine machine)
        {
            string path = "ThemePark/Machines/";

            switch (machine)
            {
                case EGachaMachine.Regular:
                    path += "gacha_machine";
                    break;
                case EGachaMachine.Premium:
                    path += "gacha_machine_vip";
                    break;
                case EGachaMachine.Legendary:
                    path += "gacha_machine_legendary";
                    break;
            }

            return path;
        }

        /// <summary>
        /// Spawns the figure, sets the tier meshes and particles, and computes MoneyFromTokens.
        /// Invalid indexes return without changing anything, so MoneyFromTokens keeps its previous
        /// value.
        /// </summary>
        public void ShowPrize(int index, EGachaMachine machine = EGachaMachine.Regular)
        {
            if (!HasPrize(index))
                return;

            zaltanix.coreserver.calls.gachas.GachaPrizesModel prize = GetPrize(index);
            // The prize's json field is used as the research id for the static and dynamic lookups
            // and for the figure prefab path.
            string researchID = prize.json;

            PremiumResearchStaticModel researchTemplate = _staticModel.GetResearch(researchID);
            PremiumResearchDynamicModel researchInstance = _dynamicModel.GetPremiumResearch(researchID);

            // Figure prefabs are looked up by the lowercased research id; a missing prefab only
            // logs an error.
            string fullPrefabPath = $"ThemePark/Figures/{researchID.ToLower()}";
            GameObject prefab = Resources.Load<GameObject>(fullPrefabPath);

            if (prefab != null)
            {
                _figure = GameObject.Instantiate<GameObject>(prefab, _figureContainer);
                _figure.transform.localPosition = Vector3.zero;
                _figure.transform.localRotation = Quaternion.identity;
            }
            else
            {
                Debug.LogError($"#Gachas# No prefab found at {fullPrefabPath} for gacha prize {researchID}");
            }

            ShowBase(researchTemplate);
            ShowBall(researchTemplate);
            ShowParticles(researchTemplate);

            // The conversion runs only when the player's research level is already at or above the
            // template's max level.
            if (researchInstance.level >= researchTemplate.max_level)
            {
                // Convert left tokens into money
                var researchBackup = _researchesBackup.Get(researchID);
                // The backup supplies the starting level and tokens; with no backup entry these
                // default to level 1 and 0 tokens.
                int currentLevel = researchBackup?.level ?? 1; ;
                int maxLevel = researchTemplate.max_level;

                int currentTokens = researchBackup?.tokens ?? 0;
                int tokensForUpgrades = 0;

                // Sums the token costs from the current level up to max. For example, level 3 with
                // max 5 adds TokensNeeded[3] and TokensNeeded[4], say 10 + 20 = 30; TokensNeeded
                // must hold at least maxLevel entries.
                for (int level = currentLevel; level < maxLevel; level++)
                {
                    int tokensNeeded = (int)researchTemplate.TokensNeeded[level];
                    tokensForUpgrades += tokensNeeded;
                }

                // Tokens from earlier prizes in this run for the same research have already gone
                // toward upgrades, so they reduce what this prize still has to cover.
                int tokensFromEarlierPrizes = 0;
                for (int i = 0; i < index; i++)
                {
                    if (_prizes[i] != null && _prizes[i].json == researchID)
                        tokensFromEarlierPrizes += _prizes[i].value;
                }

                // Example: 30 needed minus 5 owned minus 8 from earlier prizes leaves 17; the
                // clamp keeps this at 0 once the upgrades are fully paid.
                tokensForUpgrades = Mathf.Max(0, tokensForUpgrades - currentTokens - tokensFromEarlierPrizes);

                // Example: a prize worth 25 tokens with 17 still needed leaves 8 spare tokens; a
                // prize of 10 leaves 0.
                int spareTokens = Mathf.Max(0, prize.value - tokensForUpgrades);

                // The money is added to the market right away, while MoneyFromTokens is kept for
                // the money display.
                MoneyFromTokens = ConvertTokensToMoney(spareTokens, researchTemplate.tier);
                _marketSystem.AddMoneyAmount(MoneyFromTokens);
                Debug.Log($"#Gachas# Max level reached. There are {spareTokens} tokens to convert to {MoneyFromTokens} money.");
            }
            else
            {
                MoneyFromTokens = 0;
            }
        }

        /// <summary>
        /// The tier is clamped to the array bounds, so a tier above the table uses the last mesh.
        /// </summary>
        private void ShowBase(PremiumResearchStaticModel researchTemplate)
        {
            int tier = Mathf.Clamp(researchTemplate.tier, 0, _baseMeshByTier.Length - 1);
            _baseMesh.mesh = _baseMeshByTier[tier];
        }
        private void ShowBall(PremiumResearchStaticModel researchTemplate)
        {
            int tier = Mathf.Clamp(researchTemplate.tier, 0, _ballMeshByTier.Length - 1);
            _ballMesh.mesh = _ballMeshByTier[tier];
        }
        /// <summary>
        /// Enables only the particle system for the clamped tier and disables all the others.
        /// </summary>
        private void ShowParticles(PremiumResearchStaticModel researchTemplate)
        {
            int tier = Mathf.Clamp(researchTemplate.tier, 0, _particlesByTier.Length - 1);

            for (int i = 0; i < _particlesByTier.Length; i++)
            {
                _particlesByTier[i].gameObject.SetActive(i == tier);
            }
        }

        /// <summary>
        /// Money multiplier per research tier, used by GetMultiplierForTier.
        /// </summary>
        private static readonly float[] TIER_MULTIPLIERS = new float[] { 1f, 1.5f, 2f, 4f };

        /// <summary>
        /// Each spare token is worth multiplier minutes of current production. For example, 8
        /// tokens at 100 per minute with tier 2 (x2) gives 1600.
        /// </summary>
        private double ConvertTokensToMoney(int remainingTokens, int tier)
        {
            double currentMoneyPerMinute = (double)_marketSystem.GetModel().TotalProductionPerMinute;
            float multiplier = GetMultiplierForTier(tier);

            return remainingTokens * currentMoneyPerMinute * multiplier;
        }

        /// <summary>
        /// Negative tiers use the first multiplier, and tiers past the table use the last one, so
        /// tier 7 gives 4.
        /// </summary>
        private static float GetMultiplierForTier(int tier)
        {
            if (tier < 0) return TIER_MULTIPLIERS[0]; // Default multiplier: X1
            if (tier >= TIER_MULTIPLIERS.Length) return TIER_MULTIPLIERS[TIER_MULTIPLIERS.Length - 1];

            return TIER_MULTIPLIERS[tier];
        }

        /// <summary>
        /// Destroys the current figure if there is one; ShowPrize spawns a new one for the next
        /// prize.
        /// </summary>
        public void HidePrize()
        {
            if (_figure != null)
            {
                Destroy(_figure);
            }
        }

        /// <summary>
        /// Binds the menu to the prize and subscribes it to events before showing it. The callback
        /// runs when the show tween ends.
        /// </summary>
        public void ShowMenu(int index, float duration = 0.2f, System.Action onFinished = null)
        {
            var prize = GetPrize(index);

            _menu.AssociateWith(prize);
            _menu.SubscribeToEvents();

            _menu.gameObject.SetActive(true);
            _menuSequence = _menu.ShowAnimated(duration);
            _menuSequence.AppendCallback(() =>
            {
                onFinished?.Invoke();
                _menuSequence = null;
            });
        }
        /// <summary>
        /// Unsubscribing and deactivating happen only when the hide tween finishes, or when
        /// FinishMenuSequenceInstantly completes it.
        /// </summary>
        public void HideMenu(float duration = 0.2f, System.Action onFinished = null)
        {
            _menuSequence = _menu.HideAnimated(duration);
            _menuSequence.AppendCallback(() =>
            {
                _menu.UnSubscribeToEvents();
                _menu.gameObject.SetActive(false);
                onFinished?.Invoke();
                _menuSequence = null;
            });
        }
        /// <summary>
        /// Completing with callbacks runs the stored onFinished, so a waiting FSM action still
        /// calls Finish.
        /// </summary>
        public void FinishMenuSequenceInstantly()
        {
            if (_menuSequence != null)
                _menuSequence.Complete(withCallbacks: true);
        }

        /// <summary>
        /// Shows the MoneyFromTokens value from the latest ShowPrize, so ShowPrize has to run first
        /// for the matching prize.
        /// </summary>
        public void ShowMoneyData(float duration = 0.2f, System.Action onFinished = null)
        {
            _moneySequence = _menu.ShowMoneyData(MoneyFromTokens, duration);
            _moneySequence.AppendCallback(() =>
            {
                onFinished?.Invoke();
                _moneySequence = null;
            });
        }
        public void HideMoneyData(float duration = 0.2f, System.Action onFinished = null)
        {
            _moneySequence = _menu.HideMoneyData(duration);
            _moneySequence.AppendCallback(() =>
            {
                onFinished?.Invoke();
                _moneySequence = null;
            });
        }
        /// <summary>
        /// Completing with callbacks runs the stored onFinished and clears _moneySequence.
        /// </summary>
        public void FinishMoneySequenceInstantly()
        {
            if (_moneySequence != null)
                _moneySequence.Complete(withCallbacks: true);
        }

        /// <summary>
        /// Voy a utilizar este método para forzar el cambio de la música por si acaso.
        /// </summary>
        private void PrepareAudioForGacha()
        {
            // Stops all audio first, then starts the looping gacha track only if Music is not
            // muted.
            _audioSystem.StopAll();

            if (!_audioSystem.IsMute(AudioSystem.ECategory.Music))
            {
                _audioSystem.Stop(AudioSystem.ECategory.Music);
                _audioSystem.Play("gachas_music", AudioSystem.ECategory.Music, 1, AudioSystem.EPlayMode.Loop);
            }

            // With parking ambience enabled, its volume drops to 0 and market ambience is unmuted
            // instead; otherwise market ambience is muted.
            if (!_audioSystem.IsMute(AudioSystem.ECategory.ParkingAmbience))
            {
                _audioSystem.SetVolume(AudioSystem.ECategory.ParkingAmbience, 0);
                _audioSystem.Unmute(AudioSystem.ECategory.MarketAmbience);
            }
            else
            {
                _audioSystem.Mute(AudioSystem.ECategory.MarketAmbience);
            }
        }
        /// <summary>
        /// Reverses PrepareAudioForGacha: market music loops again, parking ambience returns to
        /// volume 1, and market ambience is muted.
        /// </summary>
        private void ReanudeAudioFromGacha()
        {
            if (!_audioSystem.IsMute(AudioSystem.ECategory.Music))
            {
                _audioSystem.Stop(AudioSystem.ECategory.Music);
                _audioSystem.Play("market_music_1", AudioSystem.ECategory.Music, 1, AudioSystem.EPlayMode.Loop);
            }

            if (!_audioSystem.IsMute(AudioSystem.ECategory.ParkingAmbience))
            {
                _audioSystem.SetVolume(AudioSystem.ECategory.ParkingAmbience, 1f);
            }

            _audioSystem.Mute(AudioSystem.ECategory.MarketAmbience);
        }

    }
}
