/*
 * Keeps track of what a running simulation is waiting on: signal and global-variable change
 * notifications, controller messages still to be handled, and groups of devices that must each
 * reach a pose. The signal, global-variable and device-pose lists hold notification ids so they
 * can later be unregistered through EngineServices or GlobalVariablesHandler. UnregisterAll and
 * ClearDeviceNotifications unregister ids but keep the entries, and Clear drops entries without
 * unregistering, so the unregister step has to come before Clear. Pending messages are keyed by
 * message id and carry either two variable names or an update callback. A device-pose group hands
 * back its callback data only when its last pair has been reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using EngineeringInternalExtension.OLP;

namespace TxEuOlpUtil
{
    public abstract partial class COlpUtilMopSim : COlpUtilOperationEditor
    {
        internal partial class COlpUtilSignalChangedNotificationList
        {
            /// <summary>
            /// Walks every signal entry and passes its stored id to
            /// EngineServices.UnRegisterNotification, skipping entries whose id equals -99999.
            /// Entries stay in the dictionary, so Clear has to follow; calling Clear first would
            /// discard the ids before they could be unregistered.
            /// </summary>
            public void UnregisterAll()
            {
                foreach(string sigName in m_dicSignalToNotificationId.Keys)
                {
                    int iNotificationId = COlpUtilMisc.ObjectToInt( m_dicSignalToNotificationId[sigName] );
                    if( iNotificationId != -99999 )
                    {
                        m_app.EngineServices.UnRegisterNotification( iNotificationId );
                    }
                }
            }

            /// <summary>
            /// Converts the value stored for signalName with ObjectToInt and, unless it equals
            /// -99999, removes the entry and then unregisters the id. An entry holding -99999 is
            /// left in the dictionary untouched.
            /// </summary>
            public void UnregisterAndRemoveSignalByName( string signalName )
            {
                int iNotificationId = COlpUtilMisc.ObjectToInt( m_dicSignalToNotificationId[signalName] );
                if( iNotificationId != -99999 )
                {
                    // Removal comes before the engine call, so the entry is already gone even if
                    // UnRegisterNotification throws.
                    m_dicSignalToNotificationId.Remove( signalName );
                    m_app.EngineServices.UnRegisterNotification( iNotificationId );
                }
            }

            /// <summary>
            /// Empties the map without unregistering anything; run UnregisterAll first while the
            /// engine still holds the ids.
            /// </summary>
            public void Clear()
            {
                m_dicSignalToNotificationId.Clear();
            }
        }

        /// <summary>
        /// Records what to do when a controller message is answered, in one of two shapes. The
        /// first constructor stores a break-flag name and a result variable name with no callback.
        /// The second stores an update callback with both names null. Readers tell the shapes apart
        /// only by which fields are null.
        /// </summary>
        private class COlpUtilPendingMessage
        {
            private ITxControllerMessageBase m_msgBase;
            private string m_resultVarName;
            private string m_breakflagVarName;
            OlpUtilStatusMessageUpdateDelegate m_updateCallback;

            public COlpUtilPendingMessage( ITxControllerMessageBase msgBase , string breakFlagVarName , string resultVarName )
            {
                m_msgBase = msgBase;
                m_resultVarName = resultVarName;
                m_breakflagVarName = breakFlagVarName;
                m_updateCallback = null;
            }
            public COlpUtilPendingMessage( ITxControllerMessageBase msgBase , OlpUtilStatusMessageUpdateDelegate updateCallback )
            {
                m_msgBase = msgBase;
                m_resultVarName = null;
                m_breakflagVarName = null;
                m_updateCallback = updateCallback;
            }

            public ITxControllerMessageBase MessageBase
            {
                get { return m_msgBase; }
            }

            /// <summary>
            /// Read from the wrapped message on each access rather than copied at construction; it
            /// is separate from the key under which COlpUtilPendingMessageList stores the entry.
            /// </summary>
            public int MessageNumber
            {
                get { return m_msgBase.MessageNum; }
            }


            public string ResultVarName
            {
                get { return m_resultVarName; }
            }

            public string BreakFlagVarName
            {
                get { return m_breakflagVarName; }
            }

            public OlpUtilStatusMessageUpdateDelegate UpdateCallback
            {
                get { return m_updateCallback; }
            }
        }

        /// <summary>
        /// Maps message ids to COlpUtilPendingMessage entries. Each getter returns null for an
        /// unknown id and also for a field that the entry's shape leaves null, so a null result
        /// does not tell the two cases apart.
        /// </summary>
        private class COlpUtilPendingMessageList
        {
            private COlpUtilMopSim m_app;
            private Dictionary<int , COlpUtilPendingMessage> m_dicMsgNumToMsgInfo;

            public COlpUtilPendingMessageList( COlpUtilMopSim app )
            {
                m_app = app;
                m_dicMsgNumToMsgInfo = new Dictionary<int , COlpUtilPendingMessage>();
            }

            public int Count
            {
                get { return m_dicMsgNumToMsgInfo.Count; }
            }

            /// <summary>
            /// Replaces any entry already stored under msgId; Dictionary.Add throws
            /// ArgumentException on a duplicate key, so the old entry is removed first. Example:
            /// Add(7, m1, "brk", "res") then Add(7, m2, cb) leaves one entry for 7 holding cb and
            /// null variable names.
            /// </summary>
            public void Add( int msgId , ITxControllerMessageBase msgHandlerPS , string sBreakFlag , string sResultVarName )
            {
                if( m_dicMsgNumToMsgInfo.ContainsKey( msgId ) )
                {
                    m_dicMsgNumToMsgInfo.Remove( msgId );
                }

                COlpUtilPendingMessage msgInfo = new COlpUtilPendingMessage( msgHandlerPS , sBreakFlag , sResultVarName );
                m_dicMsgNumToMsgInfo.Add( msgId , msgInfo );
            }

            /// <summary>
            /// Callback form of Add, with the same replace-on-duplicate rule; the stored entry has
            /// null variable names.
            /// </summary>
            public void Add( int msgId , ITxControllerMessageBase msgHandlerPS , OlpUtilStatusMessageUpdateDelegate updateCallback )
            {
                if( m_dicMsgNumToMsgInfo.ContainsKey( msgId ) )
                {
                    m_dicMsgNumToMsgInfo.Remove( msgId );
                }

                COlpUtilPendingMessage msgInfo = new COlpUtilPendingMessage( msgHandlerPS , updateCallback );
                m_dicMsgNumToMsgInfo.Add( msgId , msgInfo );
            }

            /// <summary>
            /// Removing an id that is not present does nothing.
            /// </summary>
            public void Remove( int msgId )
            {
                if( m_dicMsgNumToMsgInfo.ContainsKey( msgId ) )
                {
                    m_dicMsgNumToMsgInfo.Remove( msgId );
                }
            }

            /// <summary>
            /// Returns the stored message object, or null when msgId has no entry.
            /// </summary>
            public ITxControllerMessageBase GetPSMessageHandler( int msgId )
            {
                if( m_dicMsgNumToMsgInfo.ContainsKey( msgId ) )
                {
                    return m_dicMsgNumToMsgInfo[msgId].MessageBase;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Appends the current keys to the caller's list without clearing it first. Because
            /// idList is a separate list, the caller may call Remove while walking it, whereas
            /// removing during a walk over the dictionary's own Keys would make that enumerator
            /// throw.
            /// </summary>
            public void GetIdsOfPendingMessages( List<int> idList )
            {
                foreach( int id in m_dicMsgNumToMsgInfo.Keys )
                {
                    idList.Add( id );
                }
            }

            /// <summary>
            /// Returns null both for an unknown id and for an entry made with the callback form of
            /// Add.
            /// </summary>
            public string GetResultVarName( int msgId )
            {
                if( m_dicMsgNumToMsgInfo.ContainsKey( msgId ) )
                {
                    return m_dicMsgNumToMsgInfo[msgId].ResultVarName;
                }
                else
                {
                    return null;
                }
            }

            public string GetBreakFlagVarName( int msgId )
            {
                if( m_dicMsgNumToMsgInfo.ContainsKey( msgId ) )
                {
                    return m_dicMsgNumToMsgInfo[msgId].BreakFlagVarName;
                }
                else
                {
                    return null;
                }
            }



            /// <summary>
            /// Returns null for an unknown id and for an entry made with the variable-name form of
            /// Add.
            /// </summary>
            public OlpUtilStatusMessageUpdateDelegate GetUpdateCallback( int msgId )
            {
                if( m_dicMsgNumToMsgInfo.ContainsKey( msgId ) )
                {
                    return m_dicMsgNumToMsgInfo[msgId].UpdateCallback;
                }
                else
                {
                    return null;
                }
            }

            public void Clear()
            {
                m_dicMsgNumToMsgInfo.Clear();
            }
        }

        /// <summary>
        /// Maps a global variable name to the notification ids registered for it, and one name can
        /// hold several ids. The ids are supplied by the caller and are later passed to
        /// GlobalVariablesHandler.UnregisterNotification.
        /// </summary>
        internal class COlpUtilGlobalVariableChangedNotificationList
        {
            private COlpUtilMopSim m_app;
            private Dictionary<string , List<int>> m_dicGlobalVariableNameToNotificationId = new Dictionary<string , List<int>>();
            public COlpUtilGlobalVariableChangedNotificationList( COlpUtilMopSim app )
            {
                m_app = app;
                m_dicGlobalVariableNameToNotificationId.Clear();
            }

            /// <summary>
            /// Counts variable names, not ids: a name holding three ids adds one.
            /// </summary>
            public int Count
            {
                get { return m_dicGlobalVariableNameToNotificationId.Count; }
            }
            
            /// <summary>
            /// Appends notificationId to the name's list unless it is already there, so repeating
            /// Add with the same pair keeps one copy. A new name gets a one-element list, so every
            /// stored list holds at least one id.
            /// </summary>
            public void Add( string varName , int notificationId )
            {
                if( m_dicGlobalVariableNameToNotificationId.ContainsKey( varName ) )
                {
                    if( !m_dicGlobalVariableNameToNotificationId[varName].Contains( notificationId ) )
                    {
                        m_dicGlobalVariableNameToNotificationId[varName].Add( notificationId );
                    }
                }
                else
                {
                    List<int> notificationIdList = new List<int>();
                    notificationIdList.Add( notificationId );
                    m_dicGlobalVariableNameToNotificationId.Add( varName , notificationIdList );
                }
            }

            /// <summary>
            /// Unknown names are ignored. Once the id is removed, a name whose list is empty is
            /// dropped, which keeps the rule that no stored list is empty. Example: name "X"
            /// holding {4}; Remove("X", 4) deletes the "X" key and Count falls by one.
            /// </summary>
            public void Remove( string varName , int notificationId )
            {
                if( !m_dicGlobalVariableNameToNotificationId.ContainsKey( varName ) )
                {
                    return;
                }

                if( m_dicGlobalVariableNameToNotificationId[varName].Contains( notificationId ) )
                {
                    m_dicGlobalVariableNameToNotificationId[varName].Remove( notificationId );
                }
                if( m_dicGlobalVariableNameToNotificationId[varName].Count == 0 )
                {
                    m_dicGlobalVariableNameToNotificationId.Remove( varName );
                }
            }

            /// <summary>
            /// Returns without doing anything when GlobalVariablesHandler is null, leaving every id
            /// in this map registered. Otherwise it unregisters every id of every name but keeps
            /// the entries, so Clear has to follow to empty the map.
            /// </summary>
            public void UnregisterAll()
            {
                if( m_app.GlobalVariablesHandler == null )
                {
                    return;
                }
                foreach( string varName in m_dicGlobalVariableNameToNotificationId.Keys )
                {
                    foreach( int id in m_dicGlobalVariableNameToNotificationId[varName] )
                    {
                        m_app.GlobalVariablesHandler.UnregisterNotification( id );
                    }
                }
            }

            /// <summary>
            /// gvName must be present, because the Dictionary indexer throws KeyNotFoundException
            /// for an absent name. When GlobalVariablesHandler is null the method returns before
            /// removing the entry, so the name stays listed.
            /// </summary>
            public void UnregisterAndRemoveGlobalVarByName( string gvName )
            {
                if( m_app.GlobalVariablesHandler == null )
                {
                    return;
                }

                foreach( int id in m_dicGlobalVariableNameToNotificationId[gvName] )
                {
                    m_app.GlobalVariablesHandler.UnregisterNotification( id );
                }

                // The entry is removed only after all its ids are unregistered; if an
                // UnregisterNotification call throws, the name stays in the map.
                m_dicGlobalVariableNameToNotificationId.Remove( gvName );
            }

            public void Clear()
            {
                m_dicGlobalVariableNameToNotificationId.Clear();
            }
        }

        /// <summary>
        /// Tracks groups of devices that must each reach a pose. Each group holds device-pose pairs
        /// with one engine notification id per device, a wait flag and optional callback data.
        /// NotifyReach removes reached pairs and returns the callback data once a group is empty.
        /// </summary>
        private class COlpUtilDeviceReachedPoseNotificationList
        {
            // data structures
            private struct tOlpUtilDeviceReachedPoseNotificationItem
            {
                // data structures
                private struct tOlpUtilDeviceAndPose
                {
                    // data members
                    public ITxDevice Device;
                    /// <summary>
                    /// DeviceNotificationId is kept only for unregistering. Equals and GetHashCode
                    /// ignore it, so a lookup probe can carry any id.
                    /// </summary>
                    public int DeviceNotificationId;
                    public TxPose Pose;
                    public TxPoseData PoseData;

                    // constructor
                    public tOlpUtilDeviceAndPose( ITxDevice device , int iDeviceNotificationId , TxPose pose )
                    {
                        Device = device;
                        DeviceNotificationId = iDeviceNotificationId;
                        Pose = pose;
                        // A struct constructor must assign every field before returning, so the
                        // pose-data field is set to null here and PoseString reads Pose.Name.
                        PoseData = null;
                    }

                    // constructor
                    public tOlpUtilDeviceAndPose( ITxDevice device , int iDeviceNotificationId , TxPoseData poseData )
                    {
                        Device = device;
                        DeviceNotificationId = iDeviceNotificationId;
                        // Mirror of the constructor above: Pose is null, so PoseString falls back
                        // to converting PoseData.
                        Pose = null;
                        PoseData = poseData;
                    }

                    /// <summary>
                    /// Hashes the text made of device id, a comma and the pose string, which are
                    /// the same two values Equals compares, so equal pairs hash alike. Example:
                    /// device id 12 with a pose named "HOME" hashes the string "12,HOME".
                    /// </summary>
                    public override int GetHashCode()
                    {
                        return ( Device.Id + "," + PoseString ).GetHashCode();
                    }

                    public override bool Equals( object obj )
                    {
                        // The type check keeps the cast below from throwing on a boxed value of
                        // another type.
                        if( obj == null || GetType() != obj.GetType() )
                        {
                            return false;
                        }

                        tOlpUtilDeviceAndPose otherDP = (tOlpUtilDeviceAndPose) obj;
                        // A pair built from a TxPose and one built from TxPoseData compare equal
                        // when the pose name matches the pose-data string.
                        return otherDP.Device.Id == Device.Id && otherDP.PoseString == PoseString;
                    }

                    // accessors
                    public string PoseString
                    {
                        // Chooses by which pose field is set: Pose.Name when Pose is not null,
                        // otherwise the string that COlpUtilMisc.PoseDataToString makes from
                        // PoseData.
                        get
                        {
                            string sPoseName;
                            if( Pose != null )
                            {
                                sPoseName = Pose.Name;
                            }
                            else
                            {
                                sPoseName = COlpUtilMisc.PoseDataToString( PoseData );
                            }
                            return sPoseName;
                        }
                    }
                }

                // data members
                private List<tOlpUtilDeviceAndPose> m_devicesAndPoses;
                /// <summary>
                /// When true, this group makes ContainsWaitDevice return true while it remains in
                /// the list.
                /// </summary>
                private bool m_bWait;
                /// <summary>
                /// Null when the group was added without a callback; NotifyReach hands it out once
                /// the group empties.
                /// </summary>
                private COlpUtilOnTuneEventDelegateData m_delegateData;

                // constructors
                public tOlpUtilDeviceReachedPoseNotificationItem( List<ITxDevice> devices , List<int> lstDeviceNotificationId , List<TxPose> poses , bool bWait , COlpUtilOnTuneEventDelegateData delegateData )
                {
                    // Only devices and poses are checked for equal length. lstDeviceNotificationId
                    // is indexed in step with them, so it must hold at least devices.Count entries
                    // or the loop throws ArgumentOutOfRangeException.
                    if( devices.Count != poses.Count )
                    {
                        throw new COlpUtilInternalErrorException( "tOlpUtilDeviceReachedPoseNotificationItem - different number of devices and poses" );
                    }
                    m_devicesAndPoses = new List<tOlpUtilDeviceAndPose>();
                    for( var i = 0 ; i < devices.Count ; i++ )
                    {
                        // Device i is paired with pose i and notification id i, so the three lists
                        // are matched by position.
                        m_devicesAndPoses.Add( new tOlpUtilDeviceAndPose( devices[i] , lstDeviceNotificationId[i] , poses[i] ) );
                    }
                    m_bWait = bWait;
                    m_delegateData = delegateData;
                }

                // constructor
                public tOlpUtilDeviceReachedPoseNotificationItem( List<ITxDevice> devices , List<int> lstDeviceNotificationId , List<TxPoseData> poses , bool bWait , COlpUtilOnTuneEventDelegateData delegateData )
                {
                    // Same check for pose data. Example: two devices with one pose-data entry
                    // throws COlpUtilInternalErrorException before any pair is built.
                    if( devices.Count != poses.Count )
                    {
                        throw new COlpUtilInternalErrorException( "tOlpUtilDeviceReachedPoseNotificationItem - different number of devices and poses" );
                    }
                    m_devicesAndPoses = new List<tOlpUtilDeviceAndPose>();
                    for( var i = 0 ; i < devices.Count ; i++ )
                    {
                        m_devicesAndPoses.Add( new tOlpUtilDeviceAndPose( devices[i] , lstDeviceNotificationId[i] , poses[i] ) );
                    }
                    m_bWait = bWait;
                    m_delegateData = delegateData;
                }

                // public methods
                public bool Contains( ITxDevice device , TxPose pose )
                {
                    // The probe carries -99999 as its id, but Equals ignores the id, so the value
                    // does not affect which items match.
                    tOlpUtilDeviceAndPose deviceAndPose = new tOlpUtilDeviceAndPose( device , -99999 , pose );
                    foreach( tOlpUtilDeviceAndPose item in m_devicesAndPoses )
                    {
                        if( item.Equals( deviceAndPose ) ) return true;
                    }
                    return false;
                }
                public bool Contains( ITxDevice device , TxPoseData pose )
                {
                    tOlpUtilDeviceAndPose deviceAndPose = new tOlpUtilDeviceAndPose( device , -99999 , pose );
                    foreach( tOlpUtilDeviceAndPose item in m_devicesAndPoses )
                    {
                        if( item.Equals( deviceAndPose ) ) return true;
                    }
                    return false;
                }
                /// <summary>
                /// Removes only the first matching pair. The struct holds a reference to its list,
                /// so removing through a copy of the group still changes the list that the stored
                /// group uses.
                /// </summary>
                public void Remove( ITxDevice device , TxPose pose )
                {
                    tOlpUtilDeviceAndPose deviceAndPose = new tOlpUtilDeviceAndPose( device , -99999 , pose );
                    foreach( tOlpUtilDeviceAndPose item in m_devicesAndPoses )
                    {
                        if( item.Equals( deviceAndPose ) )
                        {
                            // Returning right after Remove is required: changing the list while
                            // the foreach enumerates it would make the next step throw
                            // InvalidOperationException.
                            m_devicesAndPoses.Remove( item );
                            return;
                        }
                    }
                }
                /// <summary>
                /// Unregisters the engine notification id of each pair without removing any pair.
                /// </summary>
                public void ClearDeviceNotifications( TxRobotSimulationEngineServicesProvider engineServices )
                {
                    foreach( tOlpUtilDeviceAndPose deviceAndPose in m_devicesAndPoses )
                    {
                        engineServices.UnRegisterNotification( deviceAndPose.DeviceNotificationId );
                    }
                }
                /// <summary>
                /// Pose-data form of Remove, with the same single removal and immediate return.
                /// </summary>
                public void Remove( ITxDevice device , TxPoseData pose )
                {
                    tOlpUtilDeviceAndPose deviceAndPose = new tOlpUtilDeviceAndPose( device , -99999 , pose );
                    foreach( tOlpUtilDeviceAndPose item in m_devicesAndPoses )
                    {
                        if( item.Equals( deviceAndPose ) )
                        {
                            m_devicesAndPoses.Remove( item );
                            return;
                        }
                    }
                }

                // accessors
                public bool Wait
                {
                    get { return m_bWait; }
                }
                public COlpUtilOnTuneEventDelegateData DelegateData
                {
                    get { return m_delegateData; }
                }
                /// <summary>
                /// Pairs still not reached; NotifyReach drops the group when this reaches 0.
                /// </summary>
                public int NumDevices
                {
                    get { return m_devicesAndPoses.Count; }
                }
            }



            // data members
            private List<tOlpUtilDeviceReachedPoseNotificationItem> m_lstDeviceReachedPoseNotifications = new List<tOlpUtilDeviceReachedPoseNotificationItem>();
            private COlpUtilMopSim m_app;

            // constructors
            public COlpUtilDeviceReachedPoseNotificationList( COlpUtilMopSim app )
            {
                m_app = app;
                Clear();
            }

            // accessors
            public int Count
            {
                get { return m_lstDeviceReachedPoseNotifications.Count; }
            }

            // public methods
            public void ClearDeviceNotifications()
            {
                // Unregisters the engine notification of every pair in every group. The groups
                // stay in the list, so Clear is needed afterwards and must not come first.
                foreach( tOlpUtilDeviceReachedPoseNotificationItem notification in m_lstDeviceReachedPoseNotifications )
                {
                    notification.ClearDeviceNotifications( m_app.EngineServices );
                }
            }
            /// <summary>
            /// Wraps callback and actionParams in COlpUtilOnTuneEventDelegateData only when a
            /// callback is given. With a null callback the group stores null, and completing it
            /// later yields null delegate data.
            /// </summary>
            public void Add( List<ITxDevice> devices , List<int> lstDeviceNotificationId , List<TxPose> poses , bool bWait , OlpUtilOnTuneEventDelegate callback , ArrayList actionParams )
            {
                if( callback == null )
                {
                    m_lstDeviceReachedPoseNotifications.Add( new tOlpUtilDeviceReachedPoseNotificationItem( devices , lstDeviceNotificationId , poses , bWait , null ) );
                }
                else
                {
                    m_lstDeviceReachedPoseNotifications.Add( new tOlpUtilDeviceReachedPoseNotificationItem( devices , lstDeviceNotificationId , poses , bWait , new COlpUtilOnTuneEventDelegateData( callback , actionParams ) ) );
                }
            }
            public void Add( List<ITxDevice> devices , List<int> lstDeviceNotificationId , List<TxPoseData> poses , bool bWait , OlpUtilOnTuneEventDelegate callback , ArrayList actionParams )
            {
                if( callback == null )
                {
                    m_lstDeviceReachedPoseNotifications.Add( new tOlpUtilDeviceReachedPoseNotificationItem( devices , lstDeviceNotificationId , poses , bWait , null ) );
                }
                else
                {
                    m_lstDeviceReachedPoseNotifications.Add( new tOlpUtilDeviceReachedPoseNotificationItem( devices , lstDeviceNotificationId , poses , bWait , new COlpUtilOnTuneEventDelegateData( callback , actionParams ) ) );
                }
            }
            /// <summary>
            /// Single-device form: builds one-element lists and passes them to the list form, so
            /// the group completes on that one reach.
            /// </summary>
            public void Add( ITxDevice device , int iDeviceNotificationId , TxPose pose , bool bWait , OlpUtilOnTuneEventDelegate callback , ArrayList actionParams )
            {
                List<ITxDevice> devices = new List<ITxDevice>();
                devices.Add( device );
                List<TxPose> poses = new List<TxPose>();
                poses.Add( pose );
                List<int> lstDeviceNotificationId = new List<int>();
                lstDeviceNotificationId.Add( iDeviceNotificationId );
                Add( devices , lstDeviceNotificationId , poses , bWait , callback , actionParams );
            }
            public void Add( ITxDevice device , int iDeviceNotificationId , TxPoseData pose , bool bWait , OlpUtilOnTuneEventDelegate callback , ArrayList actionParams )
            {
                List<ITxDevice> devices = new List<ITxDevice>();
                devices.Add( device );
                List<TxPoseData> poses = new List<TxPoseData>();
                poses.Add( pose );
                List<int> lstDeviceNotificationId = new List<int>();
                lstDeviceNotificationId.Add( iDeviceNotificationId );
                Add( devices , lstDeviceNotificationId , poses , bWait , callback , actionParams );
            }
            public void Clear()
            {
                m_lstDeviceReachedPoseNotifications.Clear();
            }
            /// <summary>
            /// True when any group still holds a matching pair, whichever group it is in.
            /// </summary>
            public bool Contains( ITxDevice device , TxPose pose )
            {
                foreach( tOlpUtilDeviceReachedPoseNotificationItem notification in m_lstDeviceReachedPoseNotifications )
                {
                    if( notification.Contains( device , pose ) ) return true;
                }
                return false;
            }
            public bool Contains( ITxDevice device , TxPoseData poseData )
            {
                foreach( tOlpUtilDeviceReachedPoseNotificationItem notification in m_lstDeviceReachedPoseNotifications )
                {
                    if( notification.Contains( device , poseData ) ) return true;
                }
                return false;
            }
            /// <summary>
            /// Finds the first group holding the device-pose pair, removes the pair and stops.
            /// delegateData is set only when that removal empties the group, which is then dropped;
            /// otherwise it stays null. Example: group {A→P1, B→P2} with a callback: reaching A
            /// leaves one pair and yields null, then reaching B empties the group and yields its
            /// callback data. An unmatched pair also yields null.
            /// </summary>
            public void NotifyReach( ITxDevice device , TxPose pose , out COlpUtilOnTuneEventDelegateData delegateData )
            {
                delegateData = null;
                foreach( tOlpUtilDeviceReachedPoseNotificationItem notification in m_lstDeviceReachedPoseNotifications )
                {
                    if( notification.Contains( device , pose ) )
                    {
                        // notification is a copy of the stored struct, but its pair list is
                        // shared, so this removal updates the stored group and NumDevices reads
                        // the new count.
                        notification.Remove( device , pose );
                        if( notification.NumDevices == 0 )
                        {
                            delegateData = notification.DelegateData;
                            // List.Remove matches by the struct's default field-by-field equality,
                            // where the shared pair-list reference identifies this group. The
                            // return that follows keeps the foreach from advancing over the
                            // changed list.
                            m_lstDeviceReachedPoseNotifications.Remove( notification );
                        }
                        return;
                    }
                }
            }
            /// <summary>
            /// Pose-data counterpart, with the same first-match, remove, and drop-when-empty steps.
            /// </summary>
            public void NotifyReach( ITxDevice device , TxPoseData poseData , out COlpUtilOnTuneEventDelegateData delegateData )
            {
                delegateData = null;
                foreach( tOlpUtilDeviceReachedPoseNotificationItem notification in m_lstDeviceReachedPoseNotifications )
                {
                    if( notification.Contains( device , poseData ) )
                    {
                        notification.Remove( device , poseData );
                        if( notification.NumDevices == 0 )
                        {
                            delegateData = notification.DelegateData;
                            m_lstDeviceReachedPoseNotifications.Remove( notification );
                        }
                        return;
                    }
                }
            }
            /// <summary>
            /// True if any group still in the list was added with bWait set. Groups leave the list
            /// once all their devices have reported a reach.
            /// </summary>
            public bool ContainsWaitDevice()
            {
                foreach( tOlpUtilDeviceReachedPoseNotificationItem notification in m_lstDeviceReachedPoseNotifications )
                {
                    if( notification.Wait ) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Holds a module name and a procedure name that cannot be changed after construction.
        /// </summary>
        private class COlpUtilParallelTask
        {
            
            private string m_sModule;
            private string m_sProc;

            public COlpUtilParallelTask( string sModule , string sProcedure )
            {
                m_sModule = sModule;
                m_sProc = sProcedure;
            }
            public string Module { get { return m_sModule; } }
            public string Procedure { get { return m_sProc; } }

        }

        // structs
        private struct tOlpUtilMessageOutput
        {
            /// <summary>
            /// Pairs a message text with the destination chosen from EnumOlpUtilMessageOutput.
            /// </summary>
            public EnumOlpUtilMessageOutput Output;
            public string Message;

            public tOlpUtilMessageOutput( EnumOlpUtilMessageOutput eOut , string sMsg )
            {
                Output = eOut;
                Message = sMsg;
            }
        }

        // enums
        private enum EnumOlpUtilMessageOutput
        {
            /// <summary>
            /// Only DEBUG has an explicit value; PROGRAM and SIMULATION follow as 1 and 2.
            /// </summary>
            DEBUG = 0,
            PROGRAM,
            SIMULATION
        }
    }
}
