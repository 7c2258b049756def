/*
 * Builds each clan request from its injected factory, sends it, and turns the outcome into a
 * ClanResponse for the caller. Initialize subscribes OnCallSuccess to CallSuccessEvent. For a
 * successful clan call, OnCallSuccess parses the reply's clans into the warehouse and parks them
 * in _repliedClans under that call. Send's success handler then moves them into the response and
 * runs the request's own step before the caller's callback. CurrentClanId is the shared state:
 * create, join and leave set it, while leave and kick send it.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.json;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Frameworks.Clans.Calls;
using Zaltanix.Frameworks.Clans.Events;
using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Frameworks.Clans.Systems.Responses;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Server.Engine.Events;
using Zenject;

#endregion

namespace Zaltanix.Frameworks.Clans.Systems {
    /// <summary>
    /// Clan requests through the server. The clans that the replies carry (under "clan" or
    /// "clans") are kept in the clan warehouse; joins and leaves of the local player are sent on
    /// the message bus.
    /// </summary>
    public class ClanSystem {
        /// <summary>
        /// Holds one IClan per id; OnCallSuccess refreshes a known clan in place instead of
        /// replacing it, so existing references to it stay current.
        /// </summary>
        [Inject]
        private IWarehouse<IClan> _clanWarehouse;

        [Inject]
        private ClanFactory _clanFactory;

        /// <summary>
        /// Its Converter is added to the serializer that reads each clan in OnCallSuccess, so
        /// IClanMember values in the reply can be created.
        /// </summary>
        [Inject]
        private IJsonCreationConverter<IClanMember> _clanMemberConverter;

        [Inject(Id = "localplayer")]
        private UserModel _player;

        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        /// <summary>
        /// Every request takes a fresh call from its factory, so the call object itself can key
        /// _repliedClans for that one request.
        /// </summary>
        [Inject] private CallCreateClan.Factory _createClanFactory;
        [Inject] private CallFindClan.Factory _findClanFactory;
        [Inject] private CallGetClanInfo.Factory _getClanInfoFactory;
        [Inject] private CallJoinClan.Factory _joinClanFactory;
        [Inject] private CallLeaveClan.Factory _leaveClanFactory;
        [Inject] private CallKickPlayerFromClan.Factory _kickPlayerFactory;

        /// <summary>
        /// Clans parsed from a reply, keyed by the call that got it: OnCallSuccess fills an entry
        /// and Send's success handler removes it.
        /// </summary>
        private readonly Dictionary<CallBase, List<IClan>> _repliedClans = new Dictionary<CallBase, List<IClan>>();

        /// <summary>
        /// Null until a create or join succeeds, and null again after a leave succeeds.
        /// </summary>
        public string CurrentClanId { get; private set; }

        /// <summary>
        /// Zenject runs this injected method after filling the fields, so _messageBus is set;
        /// without the subscription no response would carry clans.
        /// </summary>
        [Inject]
        public void Initialize() {
            _messageBus.Subscribe<CallSuccessEvent>(OnCallSuccess);
        }

        /// <summary>
        /// The clan id is made on the client. On success the current clan becomes the replied
        /// clan's id, or null when the reply held no clan, which sends a leave event for any
        /// previous clan.
        /// </summary>
        public void CreateClan(string name, string description, IDictionary<string, string> visuals, Action<ClanResponse> callback) {
            var call = _createClanFactory.Create();
            call.ClanId = RandomIdGenerator.GenerateNewId();
            call.ClanName = name;
            call.ClanDescription = description;
            call.ClanVisuals = visuals;
            Send(call, callback, response => SetCurrentClan(response.Clan != null ? response.Clan.Id : null));
        }

        /// <summary>
        /// call.clanIds is read only in the success step, after the call finished; the listed clans
        /// the warehouse holds are added to those the reply carried.
        /// </summary>
        public void FindClan(string fuzzyName, Action<ClanResponse> callback) {
            var call = _findClanFactory.Create();
            call.FuzzyName = fuzzyName;
            Send(call, callback, response => AddKnownClans(response, call.clanIds));
        }

        /// <summary>
        /// Leaves CurrentClanId alone; the response's Clan is the first clan parsed from the reply.
        /// </summary>
        public void GetClanInfo(string clanId, Action<ClanResponse> callback) {
            var call = _getClanInfoFactory.Create();
            call.ClanId = clanId;
            Send(call, callback, null);
        }

        /// <summary>
        /// On success the current clan becomes the requested clanId, not an id from the reply; a
        /// previous clan gets its leave event first.
        /// </summary>
        public void JoinClan(string clanId, Action<ClanResponse> callback) {
            var call = _joinClanFactory.Create();
            call.ClanId = clanId;
            Send(call, callback, response => SetCurrentClan(clanId));
        }

        /// <summary>
        /// Sends CurrentClanId, which is null when no clan is known; success clears it and sends a
        /// leave event only if there was a clan.
        /// </summary>
        public void LeaveClan(Action<ClanResponse> callback) {
            var call = _leaveClanFactory.Create();
            call.ClanId = CurrentClanId;
            Send(call, callback, response => SetCurrentClan(null));
        }

        /// <summary>
        /// Targets the current clan and does not change CurrentClanId.
        /// </summary>
        public void KickPlayer(string memberId, Action<ClanResponse> callback) {
            var call = _kickPlayerFactory.Create();
            call.ClanId = CurrentClanId;
            call.MemberId = memberId;
            Send(call, callback, null);
        }

        /// <summary>
        /// The caller always gets a ClanResponse: on failure only the callback runs, with Success
        /// false, the error code and no clans, and onSuccess is skipped.
        /// </summary>
        private void Send(CallBase call, Action<ClanResponse> callback, Action<ClanResponse> onSuccess) {
            call.Call(
                ok => {
                    var response = new ClanResponse(true, ok.errorCode);
                    List<IClan> clans;
                    // Removing the entry keeps the dictionary from holding the call; when
                    // OnCallSuccess skipped the reply, Clans stays empty and Clan is null.
                    if (_repliedClans.TryGetValue(ok, out clans)) {
                        _repliedClans.Remove(ok);
                        response.Clans.AddRange(clans);
                    }
                    // Runs before the callback, so CurrentClanId and the join or leave events are
                    // already updated when the caller sees the response.
                    if (onSuccess != null) {
                        onSuccess(response);
                    }
                    if (callback != null) {
                        callback(response);
                    }
                },
                fail => {
                    if (callback != null) {
                        callback(new ClanResponse(false, fail.errorCode));
                    }
                });
        }

        /// <summary>
        /// Reads the clans of a clan call's reply into the warehouse, before the call's own
        /// callback runs.
        /// </summary>
        private void OnCallSuccess(IMessageBusEvent e) {
            // The cast relies on this handler being subscribed only for CallSuccessEvent in
            // Initialize.
            var success = (CallSuccessEvent)e;
            // Only calls whose replies carry clan data are read; leave and kick replies are
            // ignored, and so are empty replies, which JObject.Parse would reject.
            if (!(success.Call is CallCreateClan || success.Call is CallGetClanInfo || success.Call is CallJoinClan ||
                  success.Call is CallFindClan || success.Call is CallFindClanSuggestions) || string.IsNullOrEmpty(success.Reply)) {
                return;
            }

            var clans = new List<IClan>();
            JObject reply = JObject.Parse(success.Reply);
            var tokens = new List<JToken>();
            // Both keys may appear, and the single clan goes first so it becomes response.Clan:
            // {"clan":A,"clans":[B,C]} gives [A,B,C]. A "clan" that is not an object is skipped.
            if (reply["clan"] is JObject) {
                tokens.Add(reply["clan"]);
            }
            if (reply["clans"] is JArray) {
                tokens.AddRange(reply["clans"]);
            }
            foreach (var token in tokens) {
                var data = new ClanDynamicModel();
                // Populate fills a fresh ClanDynamicModel from the token's fields, using the
                // member converter for IClanMember values.
                JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { _clanMemberConverter.Converter } });
                serializer.Populate(token.CreateReader(), data);

                // A known id gets the new data on its existing instance. An unknown id gets a new
                // clan, which is associated before it is registered and resolved.
                IClan clan = _clanWarehouse.Find(data.id);
                if (clan == null) {
                    clan = _clanFactory.Create();
                    clan.AssociateWith(data);
                    _clanWarehouse.RegisterAndResolve(data.id, clan);
                } else {
                    clan.AssociateWith(data);
                }
                clans.Add(clan);
            }
            // Assigning by index replaces any earlier entry for the same call object.
            _repliedClans[success.Call] = clans;
        }

        /// <summary>
        /// Ids the warehouse lacks are skipped. A clan already taken from the reply is the same
        /// warehouse instance, so Contains keeps it from being added twice.
        /// </summary>
        private void AddKnownClans(ClanResponse response, string[] clanIds) {
            if (clanIds == null) {
                return;
            }
            foreach (var clanId in clanIds) {
                IClan clan = _clanWarehouse.Find(clanId);
                if (clan != null && !response.Clans.Contains(clan)) {
                    response.Clans.Add(clan);
                }
            }
        }

        /// <summary>
        /// The leave event goes before the join event. In clan A, a JoinClan(B) success sends leave
        /// A, then join B. Setting A again sends leave A and join A; null or empty ids send
        /// nothing.
        /// </summary>
        private void SetCurrentClan(string clanId) {
            string previous = CurrentClanId;
            CurrentClanId = clanId;
            if (!string.IsNullOrEmpty(previous)) {
                _messageBus.Notify(new ClanMemberLeaveEvent(previous));
            }
            if (!string.IsNullOrEmpty(clanId)) {
                _messageBus.Notify(new ClanMemberJoinEvent(clanId));
            }
        }
    }
}
