namespace Melremex.TTU.Data
{
    /// <summary>
    /// Time zones supported by the controller
    /// </summary>
    public enum TimeZones
    {
        /// <summary>IDLW</summary>
        [TEnumDescriptionAttribute("s100485")]
        [TWindowsTimeZone("Dateline Standard Time")]
        IDLW = 0,

        /// <summary>Pago Pago</summary>
        [TEnumDescriptionAttribute("s100486")]
        [TWindowsTimeZone("Samoa Standard Time")]
        PAGO_PAGO,

        /// <summary>Honolulu</summary>
        [TEnumDescriptionAttribute("s100487")]
        [TWindowsTimeZone("Hawaiian Standard Time")]
        HONOLULU,

        /// <summary>Anchorage</summary>
        [TEnumDescriptionAttribute("s100488")]
        [TWindowsTimeZone("Alaskan Standard Time")]
        ANCHORAGE,

        /// <summary>Los Angeles</summary>
        [TEnumDescriptionAttribute("s100489")]
        [TWindowsTimeZone("Pacific Standard Time")]
        LOS_ANGELES,

        /// <summary>Phoenix</summary>
        [TEnumDescriptionAttribute("s100490")]
        [TWindowsTimeZone("US Mountain Standard Time")]
        PHOENIX,

        /// <summary>Mazatlan</summary>
        [TEnumDescriptionAttribute("s100491")]
        [TWindowsTimeZone("Mexico Standard Time 2")]
        MAZATLAN,

        /// <summary>Denver</summary>
        [TEnumDescriptionAttribute("s100492")]
        [TWindowsTimeZone("Mountain Standard Time")]
        DENVER,

        /// <summary>Costa Rica</summary>
        [TEnumDescriptionAttribute("s100493")]
        [TWindowsTimeZone("Central America Standard Time")]
        COSTA_RICA,

        /// <summary>Chicago</summary>
        [TEnumDescriptionAttribute("s100494")]
        [TWindowsTimeZone("Central Standard Time")]
        CHICAGO,

        /// <summary>Mexico City</summary>
        [TEnumDescriptionAttribute("s100495")]
        [TWindowsTimeZone("Mexico Standard Time")]
        MEXICO_CITY,

        /// <summary>Regina</summary>
        [TEnumDescriptionAttribute("s100496")]
        [TWindowsTimeZone("Canada Central Standard Time")]
        REGINA,

        /// <summary>Bogota</summary>
        [TEnumDescriptionAttribute("s100497")]
        [TWindowsTimeZone("SA Pacific Standard Time")]
        BOGOTA,

        /// <summary>Detroit</summary>
        [TEnumDescriptionAttribute("s100498")]
        [TWindowsTimeZone("Eastern Standard Time")]
        DETROIT,

        /// <summary>Indianapolis</summary>
        [TEnumDescriptionAttribute("s100499")]
        [TWindowsTimeZone("US Eastern Standard Time")]
        INDIANAPOLIS,

        /// <summary>Goose Bay</summary>
        [TEnumDescriptionAttribute("s100500")]
        [TWindowsTimeZone("Atlantic Standard Time")]
        GOOSE_BAY,

        /// <summary>La Paz</summary>
        [TEnumDescriptionAttribute("s100501")]
        [TWindowsTimeZone("SA Western Standard Time")]
        LA_PAZ,

        /// <summary>Santiago</summary>
        [TEnumDescriptionAttribute("s100502")]
        [TWindowsTimeZone("Pacific SA Standard Time")]
        SANTIAGO,

        /// <summary>St. Johns</summary>
        [TEnumDescriptionAttribute("s100503")]
        [TWindowsTimeZone("Newfoundland Standard Time")]
        ST_JOHNS,

        /// <summary>Sao Paulo</summary>
        [TEnumDescriptionAttribute("s100504")]
        [TWindowsTimeZone("E. South America Standard Time")]
        SAO_PAULO,

        /// <summary>Buenos Aires</summary>
        [TEnumDescriptionAttribute("s100505")]
        [TWindowsTimeZone("SA Eastern Standard Time")]
        BUENOS_AIRES,

        /// <summary>Godthab</summary>
        [TEnumDescriptionAttribute("s100506")]
        [TWindowsTimeZone("Greenland Standard Time")]
        GODTHAB,

        /// <summary>South Georgia</summary>
        [TEnumDescriptionAttribute("s100507")]
        [TWindowsTimeZone("Mid-Atlantic Standard Time")]
        SOUTH_GEORGIA,

        /// <summary>Azores</summary>
        [TEnumDescriptionAttribute("s100508")]
        [TWindowsTimeZone("Azores Standard Time")]
        AZORES,

        /// <summary>Cape Verde</summary>
        [TEnumDescriptionAttribute("s100509")]
        [TWindowsTimeZone("Cape Verde Standard Time")]
        CAPE_VERDE,

        /// <summary>Casablanca</summary>
        [TEnumDescriptionAttribute("s100510")]
        [TWindowsTimeZone("Greenwich Standard Time")]
        CASABLANCA,

        /// <summary>London</summary>
        [TEnumDescriptionAttribute("s100511")]
        [TWindowsTimeZone("GMT Standard Time")]
        LONDON,

        /// <summary>Berlin</summary>
        [TEnumDescriptionAttribute("s100512")]
        [TWindowsTimeZone("W. Europe Standard Time")]
        BERLIN,

        /// <summary>Prague</summary>
        [TEnumDescriptionAttribute("s100513")]
        [TWindowsTimeZone("Central Europe Standard Time")]
        PRAGUE,

        /// <summary>Paris</summary>
        [TEnumDescriptionAttribute("s100514")]
        [TWindowsTimeZone("Romance Standard Time")]
        PARIS,

        /// <summary>Warsaw</summary>
        [TEnumDescriptionAttribute("s100515")]
        [TWindowsTimeZone("Central Europe Standard Time")]
        WARSAW,

        /// <summary>Algiers</summary>
        [TEnumDescriptionAttribute("s100516")]
        [TWindowsTimeZone("W. Central Africa Standard Time")]
        ALGIERS,

        /// <summary>Athens</summary>
        [TEnumDescriptionAttribute("s100517")]
        [TWindowsTimeZone("GTB Standard Time")]
        ATHENS,

        /// <summary>Bucharest</summary>
        [TEnumDescriptionAttribute("s100518")]
        [TWindowsTimeZone("E. Europe Standard Time")]
        BUCHAREST,

        /// <summary>Cairo</summary>
        [TEnumDescriptionAttribute("s100519")]
        [TWindowsTimeZone("Egypt Standard Time")]
        CAIRO,

        /// <summary>Harare</summary>
        [TEnumDescriptionAttribute("s100520")]
        [TWindowsTimeZone("South Africa Standard Time")]
        HARARE,

        /// <summary>Helsinki</summary>
        [TEnumDescriptionAttribute("s100521")]
        [TWindowsTimeZone("FLE Standard Time")]
        HELSINKI,

        /// <summary>Jerusalem</summary>
        [TEnumDescriptionAttribute("s100522")]
        [TWindowsTimeZone("Israel Standard Time")]
        JERUSALEM,

        /// <summary>Baghdad</summary>
        [TEnumDescriptionAttribute("s100523")]
        [TWindowsTimeZone("Arabic Standard Time")]
        BAGHDAD,

        /// <summary>Riyadh</summary>
        [TEnumDescriptionAttribute("s100524")]
        [TWindowsTimeZone("Arab Standard Time")]
        RIYADH,

        /// <summary>Moscow</summary>
        [TEnumDescriptionAttribute("s100525")]
        [TWindowsTimeZone("Russian Standard Time")]
        MOSCOW,

        /// <summary>Nairobi</summary>
        [TEnumDescriptionAttribute("s100526")]
        [TWindowsTimeZone("E. Africa Standard Time")]
        NAIROBI,

        /// <summary>Tehran</summary>
        [TEnumDescriptionAttribute("s100527")]
        [TWindowsTimeZone("Iran Standard Time")]
        TEHRAN,

        /// <summary>Muscat</summary>
        [TEnumDescriptionAttribute("s100528")]
        [TWindowsTimeZone("Arabian Standard Time")]
        MUSCAT,

        /// <summary>Baku</summary>
        [TEnumDescriptionAttribute("s100529")]
        [TWindowsTimeZone("Caucasus Standard Time")]
        BAKU,

        /// <summary>Kabul</summary>
        [TEnumDescriptionAttribute("s100530")]
        [TWindowsTimeZone("Afghanistan Standard Time")]
        KABUL,

        /// <summary>Yekaterinburg</summary>
        [TEnumDescriptionAttribute("s100531")]
        [TWindowsTimeZone("Ekaterinburg Standard Time")]
        YEKATERINBURG,

        /// <summary>Karachi</summary>
        [TEnumDescriptionAttribute("s100532")]
        [TWindowsTimeZone("West Asia Standard Time")]
        KARACHI,

        /// <summary>Calcutta</summary>
        [TEnumDescriptionAttribute("s100533")]
        [TWindowsTimeZone("India Standard Time")]
        CALCUTTA,

        /// <summary>Katmandu</summary>
        [TEnumDescriptionAttribute("s100534")]
        [TWindowsTimeZone("Nepal Standard Time")]
        KATMANDU,

        /// <summary>Almaty</summary>
        [TEnumDescriptionAttribute("s100535")]
        [TWindowsTimeZone("N. Central Asia Standard Time")]
        ALMATY,

        /// <summary>Dhaka</summary>
        [TEnumDescriptionAttribute("s100536")]
        [TWindowsTimeZone("Central Asia Standard Time")]
        DHAKA,

        /// <summary>Colombo</summary>
        [TEnumDescriptionAttribute("s100537")]
        [TWindowsTimeZone("Sri Lanka Standard Time")]
        COLOMBO,

        /// <summary>Rangoon</summary>
        [TEnumDescriptionAttribute("s100538")]
        [TWindowsTimeZone("Myanmar Standard Time")]
        RANGOON,

        /// <summary>Bangkok</summary>
        [TEnumDescriptionAttribute("s100539")]
        [TWindowsTimeZone("SE Asia Standard Time")]
        BANGKOK,

        /// <summary>Krasnoyarsk</summary>
        [TEnumDescriptionAttribute("s100540")]
        [TWindowsTimeZone("North Asia Standard Time")]
        KRASNOYARSK,

        /// <summary>Hong Kong</summary>
        [TEnumDescriptionAttribute("s100541")]
        [TWindowsTimeZone("China Standard Time")]
        HONG_KONG,

        /// <summary>Irkutsk</summary>
        [TEnumDescriptionAttribute("s100542")]
        [TWindowsTimeZone("North Asia East Standard Time")]
        IRKUTSK,

        /// <summary>Kuala Lumpur</summary>
        [TEnumDescriptionAttribute("s100543")]
        [TWindowsTimeZone("Singapore Standard Time")]
        KUALA_LUMPUR,

        /// <summary>Perth</summary>
        [TEnumDescriptionAttribute("s100544")]
        [TWindowsTimeZone("W. Australia Standard Time")]
        PERTH,

        /// <summary>Taipei</summary>
        [TEnumDescriptionAttribute("s100545")]
        [TWindowsTimeZone("Taipei Standard Time")]
        TAIPEI,

        /// <summary>Tokyo</summary>
        [TEnumDescriptionAttribute("s100546")]
        [TWindowsTimeZone("Tokyo Standard Time")]
        TOKYO,

        /// <summary>Seoul</summary>
        [TEnumDescriptionAttribute("s100547")]
        [TWindowsTimeZone("Korea Standard Time")]
        SEOUL,

        /// <summary>Yakutsk</summary>
        [TEnumDescriptionAttribute("s100548")]
        [TWindowsTimeZone("Yakutsk Standard Time")]
        YAKUTSK,

        /// <summary>Adelaide</summary>
        [TEnumDescriptionAttribute("s100549")]
        [TWindowsTimeZone("Cen. Australia Standard Time")]
        ADELAIDE,

        /// <summary>Darwin</summary>
        [TEnumDescriptionAttribute("s100550")]
        [TWindowsTimeZone("AUS Central Standard Time")]
        DARWIN,

        /// <summary>Brisbane</summary>
        [TEnumDescriptionAttribute("s100551")]
        [TWindowsTimeZone("E. Australia Standard Time")]
        BRISBANE,

        /// <summary>Sydney</summary>
        [TEnumDescriptionAttribute("s100552")]
        [TWindowsTimeZone("AUS Eastern Standard Time")]
        SYDNEY,

        /// <summary>Port Moresby</summary>
        [TEnumDescriptionAttribute("s100553")]
        [TWindowsTimeZone("West Pacific Standard Time")]
        PORT_MORESBY,

        /// <summary>Hobart</summary>
        [TEnumDescriptionAttribute("s100554")]
        [TWindowsTimeZone("Tasmania Standard Time")]
        HOBART,

        /// <summary>Vladivostok</summary>
        [TEnumDescriptionAttribute("s100555")]
        [TWindowsTimeZone("Vladivostok Standard Time")]
        VLADIVOSTOK,

        /// <summary>Magadan</summary>
        [TEnumDescriptionAttribute("s100556")]
        [TWindowsTimeZone("Central Pacific Standard Time")]
        MAGADAN,

        /// <summary>Auckland</summary>
        [TEnumDescriptionAttribute("s100557")]
        [TWindowsTimeZone("New Zealand Standard Time")]
        AUCKLAND,

        /// <summary>Fiji</summary>
        [TEnumDescriptionAttribute("s100558")]
        [TWindowsTimeZone("Fiji Standard Time")]
        FIJI,

        /// <summary>Tongatapu</summary>
        [TEnumDescriptionAttribute("s100559")]
        [TWindowsTimeZone("Tonga Standard Time")]
        TONGATAPU
    }
}
