/*
 * Translates short push-type codes into IncomingPushType values through a table built on first
 * use, and lists the codes it knows. Both public lookups call LazyInit first, so callers need no
 * setup step; subclasses supply ReadPush to turn a deserialized payload into IncomingPushData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class IncomingPushReaderInterface
{
    /// <summary>
    /// Code-to-type table; it stays null until LazyInit fills it, and that null check is how setup
    /// is detected.
    /// </summary>
    private Dictionary<String, IncomingPushType> _pushTypesToIncomingPushType;
    /// <summary>
    /// Keys of the table, copied once in LazyInit; GetKnownPushTypes hands back this same array on
    /// every call.
    /// </summary>
    private string[] _availablePushTypesArray;

    public string[] GetKnownPushTypes()
    {
        LazyInit();
        return _availablePushTypesArray;
    }

    public abstract IncomingPushData ReadPush(IDictionary deserialziedPushData);

    public IncomingPushType GetIncomingPushTypeFromStringPushType(String pushType)
    {
        LazyInit();
        IncomingPushType pushTypeEnum = IncomingPushType.NONE;
        // A code not in the table, such as "X9", yields NONE; a null code makes
        // Dictionary.TryGetValue throw ArgumentNullException.
        if (!_pushTypesToIncomingPushType.TryGetValue(pushType, out pushTypeEnum))
        {
            pushTypeEnum = IncomingPushType.NONE;
        }
        return pushTypeEnum;
    }

    private void LazyInit()
    {
        if (_pushTypesToIncomingPushType!=null)
        {
            return;
        }

        _pushTypesToIncomingPushType = new Dictionary<string, IncomingPushType>();
        // Several codes share one target, e.g. P1, L1 and C1 all map to level properties in my
        // creations; Add throws on a repeated key, so each code may appear only once.
        _pushTypesToIncomingPushType.Add("P1", IncomingPushType.SHOW_LEVEL_PROPERTIES_MY_CREATIONS);
        _pushTypesToIncomingPushType.Add("P2", IncomingPushType.SHOW_MY_CREATIONS);

        _pushTypesToIncomingPushType.Add("L1", IncomingPushType.SHOW_LEVEL_PROPERTIES_MY_CREATIONS);
        _pushTypesToIncomingPushType.Add("L2", IncomingPushType.SHOW_MY_CREATIONS);

        _pushTypesToIncomingPushType.Add("C1", IncomingPushType.SHOW_LEVEL_PROPERTIES_MY_CREATIONS);
        _pushTypesToIncomingPushType.Add("C2", IncomingPushType.SHOW_MY_CREATIONS);

        _pushTypesToIncomingPushType.Add("F1", IncomingPushType.PLAY_LEVEL);
        _pushTypesToIncomingPushType.Add("F2", IncomingPushType.SHOW_COMMUNITY_FOLLOWINGS);

        _pushTypesToIncomingPushType.Add("E1", IncomingPushType.SHOW_COMMUNITY_EDITORS_CHOICE);
        _pushTypesToIncomingPushType.Add("E2", IncomingPushType.SHOW_COMMUNITY_EDITORS_CHOICE);
        _pushTypesToIncomingPushType.Add("E3", IncomingPushType.SHOW_COMMUNITY_EDITORS_CHOICE);
        _pushTypesToIncomingPushType.Add("E4", IncomingPushType.SHOW_COMMUNITY_EDITORS_CHOICE);
        _pushTypesToIncomingPushType.Add("C3", IncomingPushType.SHOW_LEVEL_PROPERTIES_PLAY_COMMENTED);

        _pushTypesToIncomingPushType.Add("C4", IncomingPushType.SHOW_COMMUNITY_COMMENTED);

        _pushTypesToIncomingPushType.Add("F3", IncomingPushType.SHOW_USER_PROFILE_MAIN);
        _pushTypesToIncomingPushType.Add("F4", IncomingPushType.SHOW_MY_PROFILE_FOLLOWERS);

        // Sized from the finished table, so a code added above is listed with no other change.
        _availablePushTypesArray = new string[_pushTypesToIncomingPushType.Keys.Count];
        _pushTypesToIncomingPushType.Keys.CopyTo(_availablePushTypesArray, 0);
    }
}
