/// <summary>
/// Collects string constants used as in-app purchase product IDs and as PlayerPrefs key names, so
/// reads and writes of the same setting share one spelling. The product IDs fall into two groups,
/// credit packs with ad removal and ruby packs, and each uses a bundle-style prefix. The preference
/// keys cover world limits, chip and bet settings, audio and vibration toggles, ad state, first
/// login and leaderboard statistics. WorldSelectManager writes several of these keys as literals
/// rather than through these fields, so editing a value here does not change those writes. The
/// value of selected_world, "Earth", is the literal key under which that manager stores the chosen
/// world name.
/// </summary>
public static class PlayerPrefKeys
{
    public const string game_bundle_identifier = "com.cytario.siriusblackjack";

    public const string iap_10k_credits = "com.cytario.siriusblackjack.10kcredits";
    public const string iap_125k_credits = "com.cytario.siriusblackjack.125kcredits";
    public const string iap_300k_credits = "com.cytario.siriusblackjack.300kcredits";
    public const string iap_750k_credits = "com.cytario.siriusblackjack.750kcredits";
    public const string iap_2m_credits = "com.cytario.siriusblackjack.2mcredits";
    public const string iap_6m_credits = "com.cytario.siriusblackjack.6mcredits";
    public const string iap_remove_ads = "com.cytario.siriusblackjack.removeads";

    public const string minimum_balance_required = "minimumBalanceRequired";
    public const string selected_world = "Earth";
    public const string deck = "deck";
    public const string max_chip_index = "maxChipIndex";
    public const string skip_last_bet_first_time = "skipLastBetFirstTime";
    public const string world_select_scroll_value = "worldSelectScrollValue";
    public const string last_bet_chip = "lastBetChip";
    public const string background_audio_muted = "backgroundAudioMuted";
    public const string sfx_audio_muted = "SFXAudioMuted";
    public const string phone_vibrate_off = "phoneVibrateOff";
    public const string maximum_bet = "maximumBet";

    public const string noAds = "noAds";
    
    
    
        public const string iap_50_rubies = "com.cytario.wordbakery.50rubies";
        public const string iap_120_rubies = "com.cytario.wordbakery.120rubies";
        public const string iap_350_rubies = "com.cytario.wordbakery.350rubies";
        public const string iap_800_rubies = "com.cytario.wordbakery.800rubies";
        public const string iap_1800_rubies = "com.cytario.wordbakery.1800rubies";
        
        public const string powerUpAmount = "powerUpAmount";
        
        public const string isFirstTimeLogIn = "isFirstTimeLogIn";
        
        
        /************************************
        * LEADERBOARD STUFF
        ***********************************/
        public const string currentStatisticVersion = "currentStatisticVersion";
        public const string currentLastWinNumber = "lastWinNumber";

        public const string advertisingID = "advertisingID";
}
