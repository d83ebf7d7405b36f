/*
 * Hands out display names for people from several static pools and builds hero (general) names
 * from localized keys. When the current I2 localization language contains "Chinese", GetRandomName
 * returns a freshly drawn two-character name. Otherwise it lazily builds combinedNames from every
 * FirstNames and LastNames pairing and shuffles it, devNames and BackerNames once. It then walks
 * one of those three pools, each with its own cursor. All state is static, so every caller shares
 * the same shuffled order and cursors. GetHeroName draws translated "GeneralName" keys and retries
 * while the name is already held by an army.
 */
using System;
using Array = System.Array;
using Distribution = UnityEngine.Random;

namespace Assets {
    /// <summary>Assigns random boy and girl names to people.</summary>
    public class NameList {

        /// <summary>
        /// Null until the first non-Chinese GetRandomName call builds it; ShuffleNames reads its
        /// Length, so it must not run before that build.
        /// </summary>
        static string[] combinedNames;
        /// <summary>
        /// Next index into combinedNames; wraps to 0 once it reaches the array length, so after
        /// every entry has been handed out the names repeat in the same shuffled order.
        /// </summary>
        static int currentNameIndex = 0;
        /// <summary>
        /// Cursor into devNames, advanced and wrapped the same way as currentNameIndex.
        /// </summary>
        static int devCurrentNameIndex = 0;
        /// <summary>
        /// Cursor into BackerNames, advanced and wrapped the same way as currentNameIndex.
        /// </summary>
        static int backerCurrentNameIndex = 0;

        //The following names should not be translated
        static string[] chineseFirstNames = new string[] { "李", "张", "冯", "王", "刘", "杨", "陈", "黄", "赵", "周", "吴", "徐", "郑", "马", "朱", "胡", "郭", "何", "高", "林", "罗", "孙", "梁", "谢", "宋", "唐", "许", "韩", "邓", "曹", "彭", "曾", "萧", "田", "董", "潘", "袁", "于", "蒋", "蔡", "余", "杜", "叶", "程", "苏", "魏", "吕", "丁", "任", "沈", "姚", "卢", "姜", "崔", "钟", "谭", "陆", "汪", "范", "金", "石", "廖", "贾", "夏", "韦", "傅", "方", "白", "邹", "孟", "熊", "秦", "邱", "江", "尹", "薛", "阎", "段", "雷", "侯", "龙", "史", "陶", "黎", "贺", "顾", "毛", "郝", "龚", "邵", "万", "钱", "严", "覃", "河", "戴", "莫", "孔", "向", "汤" };
        /// <summary>
        /// Joined to an entry of chineseFirstNames with no space, and every entry in both arrays is
        /// a single character, so each generated Chinese name is exactly two characters.
        /// </summary>
        static string[] chineseLastNames = new string[] { "嘉", "哲", "俊", "博", "妍", "乐", "佳", "涵", "晨", "宇", "怡", "泽", "子", "凡", "悦", "思", "奕", "依", "浩", "泓", "彤", "冰", "媛", "凯", "伊", "淇", "淳", "一", "洁", "茹", "清", "吉", "源", "渊", "和", "函", "妤", "宜", "云", "琪", "菱", "宣", "沂", "健", "信", "欣", "可", "洋", "萍", "荣", "榕", "含", "佑", "明", "雄", "梅", "芝", "英", "义", "淑", "卿", "乾", "亦", "芬", "萱", "昊", "芸", "天", "岚", "昕", "尧", "鸿", "棋", "琳", "孜", "娟", "宸", "林", "乔", "琦", "丞", "安", "毅", "凌", "泉", "坤", "晴", "竹", "娴", "婕", "恒", "渝", "菁", "龄", "弘", "佩", "勋", "宁", "元", "栋", "盈", "江", "卓", "春", "晋", "逸", "沅", "倩", "昱", "绮", "海", "圣", "民", "智", "承", "棠", "容", "羚", "峰", "钰", "涓", "新", "莉", "恩", "羽", "妮", "旭", "维", "家", "泰", "诗", "阳", "彬", "书", "汉", "坚", "茵", "国", "良", "裕", "融", "富", "德", "易", "虹", "筠", "奇", "平", "蓓", "真", "强", "沛", "汶", "锋", "庭", "霞", "冠", "益", "钧", "薇", "桓", "瀚", "东", "滢", "瑾", "达", "群", "先", "洲", "楠", "轩", "月", "美", "心", "茗", "丹", "森", "学", "文", "婷" };

        /// <summary>
        /// One of the three pools GetRandomName cycles through; ShuffleNames reorders it in place,
        /// so its order changes after the first build.
        /// </summary>
        static string[] devNames = new string[] { "Walter Hollis", "Gregory Linwood", "Jason", "Max", "Denise", "Adam", "Alexander", "Jon", "Madeleine", "Bryce", "Henry", "James", "Edward", "Arthur", "Sarah", "Mary", "Joseph" };

        /// <summary>
        /// Backer pool, shuffled in place like devNames; GetRandomName sends two of its random
        /// outcomes (values 1 and 2) here.
        /// </summary>
        static string[] BackerNames = new string[] { "Aldo Brenner", "Corin Vale", "Hanna Osterly", "Tobin Marsh", "Ulric Penn", "Evan Tarly", "Pico Lund", "Nils Harrow", "Orin Falk", "Kell Dunmore", "Rafe Colby", "Ansel Grieve", "Eirik Solvang Hale", "Milo Carrow", "Jasper Wren", "Lorne Pike", "Dane Mercer", "Theo Blythe", "Victor Ambrel", "Cole Hadley", "Bram Ellison", "Ivo Tenner", "Quinn Astley", "Wade Corliss", "Leif Anders", "Marek Zawadny", "Finn Garrick", "Rhys Talbot", "Emil Voss", "Sefa Dorvi", "Gideon Lark", "Lucien Marchet", "Oskar Brandt", "Greta Harrow", "Harald Stein", "Tomas Rivel", "Ezra Hadley", "Walt Ferris", "Jules Arden", "Benny Calder", "Conrad Yates", "Linas Dovar", "Gavin Trask", "Percy Holloway", "Declan Rourke", "R. Veskov", "Matteo Lanzi", "Hugo Pembry", "Silas Thorne", "Owen Keating", "The Tinkerer", "Grumbleton Gigabot", "Nocturnelle", "quillpen", "Aurelian", "Brannoc", "Cole Hadley", "Tariq", "Wade Corliss", "Shady Mends", "Zorbo", "Plum Tart", "Tiddly Wumwum", "Rhys Talbot", "Ezra Hadley", "KB the Sellsword", "Linas Dovar", "Jasper Wren", "Dreadbenny", "Dalko Vrin", "Gustram Puffbreeches", "Opal Sun Meridian", "Marek Zawadny", "Eirik Solvang Hale", "Silas", "Daniel Mercer", "Harald Stein", "Seo Min Ha", "Orin Falk", "Hugo Pembry", "Luau", "Norbert Finch", "Edric Vallamore", "quillpen", "Mira Delavane" };

        /// <summary>
        /// Public and mutable, but GetRandomName copies every pairing into combinedNames only once,
        /// so edits made after that first build do not change the names it returns.
        /// </summary>
        public static string[] FirstNames = new string[] { "Gerbertus", "Roscelin", "Theodekles", "Bazkoare", "Labotas", "Uelert", "Snaracho", "Laurentius", "Anquetin", "Saba", "Malise", "Maukolum", "Juerg", "Hokianga", "Ibanolis", "Terricus", "Guernier", "Philokles", "Adrastus", "Berthaire", "Malger", "Talon", "Mainet", "Theophylactus", "Gawne", "Renonys", "Gusso", "Ngakaukawa", "Matfrid", "Gilliame", "Damastor", "Principius", "Gunterius", "Giroldus", "Oddo", "Tuluin", "Andamos", "Aimeric", "Philocrates", "Zebe", "Goumelet", "Juel", "Piligrim", "Grimbaud", "Sede", "Reynoldus", "Ivon", "Eurystheus", "Weffel", "Ilixo", "Gunteric", "Snaracho", "Aldin", "Timanthes", "Benet", "Serrill", "Bikendi", "Beat", "Moryse", "Thorkill", "Arcenbaldus", "Golias", "Roricus", "Morry", "Gabon", "Crethon", "Aylbricht", "Osuin", "Argina", "Dimarus", "Dicaeus", "Jolanus", "Altes", "Jolanus", "Gervas", "Werdo", "Kepa", "Hick", "Jollanus", "Akamas", "Philippus", "Azur", "Yon", "Peithon", "Laudus", "Waldew", "Bibianus", "Goar", "Timm", "Antilochus", "Anaia", "Aylbricht", "Hermannus", "Polemion", "Halius", "Hervouet", "Thalassa", "Gudeliva", "Mabel", "Berenga", "Alduara", "Tilly", "Audrey", "Esclarmonde", "Denote", "Amalberta", "Aganippe", "Lais", "Godleva", "Hilde", "Gunilda", "Marama", "Mika", "Jaione", "Regana", "Theo", "Ximena", "Trixie", "Wihted", "Roste", "Euodias", "Lifgarda", "Hextilda", "Lota", "Millesenta", "Olaia", "Berhta", "Suitburgis", "Baano", "Wantliana", "Aileth", "Mylecent", "Frantxa", "Brangwine", "Alhflead", "Saethrith", "Margaret", "Caleope", "Adeltrudis", "Mog", "Godalinda", "Dulanto", "Mabot", "Violetta", "Giselle", "Adelid", "Annice", "Anstruda", "Pasques", "Gipuzkoa", "Lilura", "Erdoza", "Monime", "Sieber", "Atallo", "Nellie", "Tacia", "Mabyle", "Ailletha", "Palatina", "Anthusa", "Muriele", "Hilaera", "Mylle", "Alis", "Eormengard", "Rosomon", "Esa", "Emmelina", "Megge", "Amya", "Albrad", "Yseult", "Lisia", "Gunnote", "Pleasaunce", "Jaione", "Petronyl", "Richil", "Knellste", "Gyszel", "Isard", "Alid", "Radgert", "Sela", "Phyllis", "Felis", "Karitate", "Agase", "Annaple", "Bizkargi", "Rametta", "Aelina", "Imayne", "Maghtild", "Ulfhild", "Matasuntha", "Julienne", "Otilia", "Mahina", "Leuekin", "Udoz", "Merget", "Theophania", "Amke", "Basandre", "Honors", "Emerita", "Olartia", "Bedeluue", "Speio", "Gunnora", "Athela", "Andia", "Edy", "Olif", "Auina", "Madhalberta", "Clio", "Vesta", "Hilith", "Frantsesa", "Royce", "Atallo", "Thidela", "Emelye", "Parthenia", "Euodias", "Ugarte", "Sedemai", "Ianthe", "Purissimma", "Hermione", "Alflet", "Moschia", "Criseida", "Dorate", "Lebdrudis", "Aelive", "Ceday", "Aluina", "Aldyet", "Gaude", "Mairangi", "Austie", "Saloua", "Hiart", "Dunixe", "Gresilda", "Elixane", "Wofled", "Calypso", "Marjer", "Sibilia", "Chryseis", "Helisende", "Colleite", "Sanceline", "Melissent", "Duva", "Raisa", "Alma", "Aeilgyuu", "Reingart", "Ondiz", "Agatha", "Irihapeti", "Alpais", "Poggy", "Fillys", "Guenevere" };

        /// <summary>
        /// Second half of each combined name; with F first names and L last names combinedNames
        /// holds F × L entries, e.g. 3 first and 4 last names give 12.
        /// </summary>
        public static string[] LastNames = new string[] { "Scheidler", "Rocelin", "Griesser", "Sophus", "Ilgner", "Giardina", "Leysen", "Klazens", "Baumschlager", "Maleeva", "Mylin", "Corneja", "Van Nieuwkirk", "Bolgheri", "Tersteeg", "Stenneke", "Poitevin", "Bourgoing", "Mihalcea", "Wilmots", "Mierisch", "Hormel", "Derr", "Geingob", "Dekever", "Leplat", "Zoecke", "Vezelize", "Benth", "Gousetti", "Kastner", "Bohm", "Maxhuni", "Uguccione", "Gentileschi", "Banta", "Genazzi", "Arcand", "Taglialatela", "Respigli", "Dita", "Hyseni", "de Genis", "Amato", "Geffroy", "Vinet", "Brouzet", "Schuschnig", "Block", "Schmelling", "de Margelasse", "Accola", "Raich", "Hirschfeld", "Teichmann", "Carosi", "Jacobusse", "Narbarte", "Lubertson", "Rocco", "Barret", "Caprara", "Charpentier", "Stot", "Lubberts", "Joakimides", "Otero", "Noldt", "Dautzenberg", "Bucholtz", "Diligent", "Dita", "Bernotti", "Gentile", "Van Leur", "Kruyt", "Roschmann", "Hankiss", "Lentini", "Erro", "Gruppe", "Lyssarides", "Saraulla", "Ager", "Dumarteene", "Bossoire", "Villoresi", "le Jumel", "Petrou", "Comay", "Meulmans", "Mikalis", "Pirandello", "Terwilleger", "Krasnicki", "Witmeyer", "Martelot", "Legarreta", "Hoover", "Albertrani", "Ehlinger", "le Lieur", "Vacca", "Terrier", "Maissoneuve", "Pouchet", "Huyler", "Snoeck", "Artundaga", "Froberger", "Brehaut", "Stucker", "Beraza", "Waldenmaier", "Vedder", "Marot", "Emans", "Luporini", "Margreiter", "Brouset", "Bidaurreta", "Buhle", "Versfeld", "Vavra", "Sternhagen", "Burnstein", "Comollo", "de Merode", "Maunsell", "Gouteyron", "Aldape", "Virieux", "Oberle", "Gettelfinger", "de Bourgueville", "Jimmink", "Strijdom", "Fevre", "Sejko", "Ferrario", "Charriol", "Ramos", "Beal", "Beautell", "Buytaert", "Corbon", "Frielinghaus", "Moller", "Klimmer", "Delpech", "Van Der Capellen", "Badinter", "Lopper", "Ferseur", "Papandreou", "Lashier", "Van den Wyngaert", "Padovano", "Biedermeier", "Pangalos", "Ciobotaru", "Verchoux", "Bloeckner", "Betrutti", "Doritsch", "Artali", "Denk", "Lehmann", "Cherel", "Demachi", "Angloma", "Mantanye", "Holbein", "Kallenberger", "Aulenti", "Meysinger", "Porro", "Simoneau", "Lehnich", "Ten Velde", "Seifert", "Nota", "Mathan", "Budi", "Duccio", "Troger", "Hartmanse", "Damaskinos", "Garinet", "Campiche", "Albrup", "Ypoustegue", "Baldato", "Conta", "Thaler", "Columbo", "Jurcks", "Metz", "Caccini", "Dragomir", "Sapia", "Natoli", "Dorfmeister", "Lamper", "Pontchardon", "Van Der Goot", "Kreutzwald", "Batistuta", "Hoefnagel", "Lamache", "Bajraktari", "Mionnet", "Gouverne", "Zurbrugg", "Linden", "Duccio", "l'Ane", "de Vriend", "Haug", "Gonzago", "Pavel", "Weinbrecht", "Lambrecht", "Martinelli", "Atela", "Fiesco", "Toutain", "Melchiot", "Rabbi", "Martini", "Gauliot", "Sadourny", "Van Tijn", "Nimtz", "Van Orden", "Peixoto", "Jager", "Meise", "Matton", "Belododia", "Frankenheimer", "Schleisher", "de Herville", "Saby", "Sirakov", "Manzenberger", "Van Doorn", "du Perron", "Hrutka", "Thost", "Leopardi", "Benoit", "Savelli", "Krupova", "Fettas", "Violante", "Dernesch", "Druppers", "Pinte", "Cavallaro", "Monasta", "Veseli", "Prideaux", "Steinberg", "Egana", "Piccolomini", "Doull", "Troussier" };

        /// <summary>
        /// Shuffles combinedNames, devNames and BackerNames in place by swapping each position i
        /// with one drawn from SRand.Range(0, Length - 1). Requires combinedNames to be built,
        /// otherwise reading its Length throws NullReferenceException. The cursors are not reset,
        /// so a later call mid-cycle continues from the current indices in the new order.
        /// </summary>
        public static void ShuffleNames() {

            for (int i = 0; i < combinedNames.Length; i++) {
                int ixB = SRand.Range(0, combinedNames.Length - 1);
                string t = combinedNames[i];
                combinedNames[i] = combinedNames[ixB];
                combinedNames[ixB] = t;
            }

            // Same swap pass over devNames.
            for (int i = 0; i < devNames.Length; i++) {
                int ixB = SRand.Range(0, devNames.Length - 1);
                string t = devNames[i];
                devNames[i] = devNames[ixB];
                devNames[ixB] = t;
            }

            // Same swap pass over BackerNames.
            for (int i = 0; i < BackerNames.Length; i++) {
                int ixB = SRand.Range(0, BackerNames.Length - 1);
                string t = BackerNames[i];
                BackerNames[i] = BackerNames[ixB];
                BackerNames[ixB] = t;
            }
        }

        /// <summary>
        /// Returns a name for a new person. The Chinese branch ignores all pools and cursors and
        /// draws afresh on each call, so repeats are possible there; the other branch hands out
        /// names strictly by cursor.
        /// </summary>
        public static string GetRandomName() {
            // Substring test on the language name, so any language whose name contains "Chinese"
            // takes this branch.
            if (I2.Loc.LocalizationManager.CurrentLanguage.Contains("Chinese")) {
                return chineseFirstNames[SRand.Range(0, chineseFirstNames.Length)] + chineseLastNames[SRand.Range(0, chineseLastNames.Length)];
            }

            // Builds the combined pool only once; later calls reuse it and its cursor.
            if (combinedNames == null) {
                System.Collections.Generic.List<string> combos = new System.Collections.Generic.List<string>();

                // First name is the outer loop, so before shuffling the list runs "Gerbertus
                // Scheidler", "Gerbertus Rocelin" and so on through every last name before moving
                // to the next first name.
                for (int i = 0; i < FirstNames.Length; i++) {
                    for (int j = 0; j < LastNames.Length; j++) {
                        combos.Add(FirstNames[i] + " " + LastNames[j]);
                    }
                }

                combinedNames = combos.ToArray();
                // Shuffling right after the build breaks that grouping by first name; this is also
                // the only place in the shown code where the dev and backer pools get shuffled.
                ShuffleNames();
            }

            // Picks the pool: 0 takes the combined list, 1 or 2 the backer list, any other value
            // the dev list.
            int devOrBackerOrOther = SRand.Range(0, 4);
            if (devOrBackerOrOther == 0) {
                // Reset happens before the read, so the post-increment never indexes past the end
                // of the array.
                if (currentNameIndex >= combinedNames.Length)
                    currentNameIndex = 0;
                return combinedNames[currentNameIndex++];
            }
            else if (devOrBackerOrOther == 1 || devOrBackerOrOther == 2) {
                // Same wrap for the backer cursor.
                if (backerCurrentNameIndex >= BackerNames.Length)
                    backerCurrentNameIndex = 0;
                return BackerNames[backerCurrentNameIndex++];
            }
            else {
                // With 17 devNames, the 18th use of this branch sees index 17, resets to 0 and
                // returns the first shuffled dev name again.
                if (devCurrentNameIndex >= devNames.Length)
                    devCurrentNameIndex = 0;
                return devNames[devCurrentNameIndex++];
            }
        }


        /// <summary>
        /// Returns the translation of a random key such as "GeneralName7", redrawing while an
        /// existing army's general already has that name.
        /// </summary>
        public static string GetHeroName() {

            string generalName = string.Empty;
            int tries = 0;
            bool duplicate;
            do {
                generalName = I2.Loc.LocalizationManager.GetTranslation("GeneralName" + SRand.Range(1, 30)); //30 generals for now
                duplicate = false;
                // The tries < 30 guard sits in the scan's condition: every clash found bumps
                // tries, and once it reaches 30 the scan is skipped, duplicate stays false and the
                // do-loop ends. So at most 31 draws are made, and the last one is returned even if
                // taken.
                for (int i = 0; i < UnitSystem.inst.ArmyCount() && tries < 30; i++) {
                    // Plain string equality on the translated text, so only exact, case-sensitive
                    // matches count as clashes.
                    if (UnitSystem.inst.GetAmry(i).generalName == generalName) {
                        tries++;
                        duplicate = true;
                        break;
                    }
                }
            }
            while (duplicate);

            return generalName;
        }
    }
}
