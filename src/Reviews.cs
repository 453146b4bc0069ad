/*
 * Decides whether to show a review prompt for a key and reports the outcome through onClose. A
 * prompt needs the never-show flag clear, the review web setting active, and a per-key counter
 * past its threshold. The flags and counters live in CountModel under "Review/" keys. A shown
 * prompt becomes a ReviewRequest with a localized context, and its close is translated into
 * ReviewEventArgs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Reviews : MonoBehaviour {

    /// <summary>
    /// When no prompt appears, show stays false and response keeps its default; giveReward repeats
    /// the flag passed to Show.
    /// </summary>
    public class ReviewEventArgs : EventArgs {
        public string key;
        public bool show;
        public ReviewRequestWindow.UserResponse response;
        public bool giveReward;

        public ReviewEventArgs( string key ) {
            this.key = key;
        }
    }

    public static readonly string NEVER_SHOW_KEY = "Review/never_show";
    //レビューして報酬配ったかどうか
    public static readonly string JUMP_REVIEW_REWARD = "Review/give_reward";


    /// <summary>
    /// Stored as a count of 1 or 0; any other stored value reads as false.
    /// </summary>
    public bool neverShow {
        get {
            return _countModel.Select( NEVER_SHOW_KEY ).count == 1;
        }
        set {
            _countModel.Select( NEVER_SHOW_KEY ).count = value ? 1 : 0;
        }
    }

    public bool givedReward {
        get {
            return _countModel.Select( JUMP_REVIEW_REWARD ).count == 1;
        }
        set {
            _countModel.Select( JUMP_REVIEW_REWARD ).count = value ? 1 : 0;
        }
    }

    /// <summary>
    /// Starts with an empty handler, so onClose can be raised without a null check.
    /// </summary>
    public event EventHandler<ReviewEventArgs> onClose = ( a,b ) => {
    };

    /// <summary>
    /// Number of calls per key before a prompt may show; keys missing here use 0.
    /// </summary>
    private readonly Dictionary<string,int> showPerCountDefinitionDict =
        new Dictionary<string,int>() {
            { "common",10 },
            { "levelup",0 }
        };

    private CountModel _countModel;
    private ReviewEventArgs _args;

    /// <summary>
    /// Stays false until WebSetting answers the review request, so no prompt can show before then.
    /// </summary>
    private bool _isWebSettingActive;


    private bool _giveReward;

    /// <summary>
    /// WebSetting may answer within this call if its result is cached, otherwise a frame later;
    /// subscribing first means neither answer is missed.
    /// </summary>
    private void Start() {
        _countModel = Models.Get<CountModel>();
        var controller = Linker.Get<WebSetting>();
        controller.onRequested += OnRequested;
        controller.ReviewSettingRequest();
    }

    private void OnDestroy() {
        var controller = Linker.Get<WebSetting>();
        if ( controller ) {
            controller.onRequested -= OnRequested;
        }
    }

    /// <summary>
    /// The event also carries ad results requested by other components, hence the type check.
    /// </summary>
    private void OnRequested( object sender,WebSetting.RequestedEventArgs args ) {
        if ( args.type != WebSetting.type.review ) {
            return;
        }

        _isWebSettingActive = args.active;
    }

    private bool CheckShow( string key ) {
        if ( neverShow ) {
            return false;
        }

        if ( !_isWebSettingActive ) {
            return false;
        }

        // The counter advances only when both gates pass. With "common" at 10, calls 1–10 return
        // false, and call 11 reaches 11, returns true and resets to 0. "levelup" passes on every
        // eligible call.
        var count = _countModel.Select( "Review/" + key );
        count.Up(1);
        var perCount = showPerCountDefinitionDict.ContainsKey( key ) ? showPerCountDefinitionDict[key] : 0;
        var check = count.count > perCount;
        if ( check ) {
            count.Set( 0 );
        }
        return check;
    }

    public void Show( string key,bool withReward = false ) {
        _giveReward = withReward;

        var show = CheckShow( key );

        if ( Debug.isDebugBuild ) {
            Debug.Log( "ReviewRequest: key=" + key + " , show=" + show );
        }

        // Listeners are told even when nothing is shown, with show left false.
        if ( !show ) {
            onClose( this,new ReviewEventArgs( key ) );
            return;
        }
        var request = ReviewRequest.Create( key,OnClose );
        // Setting the context after Create still takes effect, because ReviewRequest reads it in
        // Start.
        request.context = MakeContext( withReward );
    }

    private ReviewRequestContext MakeContext( bool withReward ) {

        var context = new ReviewRequestContext();
        context.title = Localization.Get( "REVIEW_REMINDER_TITLE" );
        context.rate = Localization.Get( "REVIEW_REMINDER_BUTTON_RATE" );
        context.remind = Localization.Get( "REVIEW_REMINDER_BUTTON_REMIND" );
        context.decline = Localization.Get( "REVIEW_REMINDER_BUTTON_DECLINE" );
        string[] reviewReminderBodies = new string[] { "REVIEW_REMINDER_BODY_1" };
        var select = Localization.Get( new Lottery().ChooseOne( reviewReminderBodies ) );
        if ( withReward ) {
            context.message = select;
        } else {
            context.message = select;
        }

        return context;
    }

    private void OnClose( ReviewRequest request ) {
        if ( Debug.isDebugBuild ) {
            Debug.Log( "ReviewRequest: response=" + request.response );
        }
        var args = new ReviewEventArgs( request.key );
        args.show = true;
        args.response =  request.response;

        // The flag comes from the most recent Show call, held in _giveReward.
        if ( _giveReward ) {
            args.giveReward = _giveReward;
        }

        onClose( this,args );
    }

}
