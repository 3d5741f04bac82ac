/*
 * Builds the credits as a column of text objects cloned from four preset templates. updateContent
 * fills outroData with titled entries in screen order, picking German titles and lines when the
 * language id is "deu" and English ones otherwise. generateOutro then walks that list, clones the
 * matching preset for each title or name, and steps a shared position cursor downward by the
 * preset heights plus spacing. Start needs a fixed order: the language flag before updateContent,
 * the height measurements before generateOutro, and the textCurveTarget placement last, because it
 * reads where the cursor stopped.
 */
using UnityEngine;

/// <summary>
/// One credits entry: a heading and the lines under it. generateOutro draws the names only for
/// NORMAL entries. SUBTITLE and COMPANY entries show just their title.
/// </summary>
public class OutroElement
{
    public string title;
    /// <summary>
    /// Starts empty. updateContent fills it by appending to whichever entry was added most
    /// recently.
    /// </summary>
    public System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
    public OutroElementType type;

    public OutroElement(string inTitle)
    {
        title = inTitle;
        // Defaults to NORMAL. updateContent overwrites this right after construction for subtitle
        // and company headings.
        type = OutroElementType.NORMAL;
    }
}

/// <summary>
/// The GameObject of this component becomes the parent of every generated line, and all of them are
/// laid out in its local space.
/// </summary>
public class OutroBuilder : MonoBehaviour
{
    /// <summary>
    /// Added to the total layout height when textCurveTarget is placed. If the cursor ends at y =
    /// -40, the target goes to local y 40 + 2.2 = 42.2.
    /// </summary>
    public float curveOffset = 2.2f;

    /// <summary>
    /// Gap after each entry title, added on top of the title preset's measured height.
    /// </summary>
    public float titleYSpace = 0.09f;
    /// <summary>
    /// Gap after each name line, added on top of the name preset's measured height.
    /// </summary>
    public float nameYSpace = 0.09f;
    /// <summary>
    /// Extra gap after the last name of a NORMAL entry, which separates it from the next entry.
    /// </summary>
    public float elementSpace = 0.08f;

    /// <summary>
    /// Gap above a company heading. It is skipped when the heading is the first entry, so the
    /// column then starts at the origin.
    /// </summary>
    public float companyYSpaceBefore = 0.15f;
    /// <summary>
    /// Gap below a company heading, added to the company preset's height.
    /// </summary>
    public float companyYSpaceAfter = 0.09f;

    /// <summary>
    /// Subtitles get only this gap after them and none before.
    /// </summary>
    public float subTitleYSpaceAfter = 0.03f;

    /// <summary>
    /// Templates cloned for each line. Each needs a renderer, a tk2dTextMesh and a TextColor
    /// component, which Start and generateOutro read.
    /// </summary>
    public GameObject titlePreset;
    public GameObject namePreset;
    public GameObject companyPreset;
    public GameObject subTitlePreset;

    /// <summary>
    /// Moved once layout is done, to a local y derived from the finished column height.
    /// </summary>
    public GameObject textCurveTarget;

    //a representation of the credits structure
    private System.Collections.Generic.List<OutroElement> outroData = new System.Collections.Generic.List<OutroElement>();

    /// <summary>
    /// Layout cursor in this object's local space. Only y changes, always downward, and each new
    /// line is placed at its current value.
    /// </summary>
    Vector3 position;

    /// <summary>
    /// Full vertical sizes of the presets, measured once in Start before any line is generated.
    /// </summary>
    float titleHeight;
    float nameHeight;
    float companyHeight;
    float subTitleHeight;

    /// <summary>
    /// True only for the "deu" language id. It decides which hard-coded text variants updateContent
    /// adds.
    /// </summary>
    private bool german = false;

    public void Start()
    {
        // Must run before updateContent, which reads the flag while building the entries.
        if (Manager.settings.languageID.Equals("deu"))
        {
            german = true;
        }
        updateContent();

        // Starting at the origin makes each later y the negative of the height used so far.
        position = new Vector3(0f, 0f, 0f);

        // Bounds extents are world-space half-sizes, so doubling gives the full height. An
        // extents.y of 0.05 yields 0.1.
        titleHeight = titlePreset.renderer.bounds.extents.y * 2f;
        nameHeight = namePreset.renderer.bounds.extents.y * 2f;
        companyHeight = companyPreset.renderer.bounds.extents.y * 2f;
        subTitleHeight = subTitlePreset.renderer.bounds.extents.y * 2f;

        // Needs outroData and all four heights from the steps above. Afterwards position.y holds
        // the negative total height that the target placement uses.
        generateOutro();
    
        //calculate offset!
        textCurveTarget.transform.localPosition = new Vector3(0f, -position.y + curveOffset, 0f);
    }

    /**
     * Prepares the data structure
     */
    private void updateContent()
    {
        // Each entry is added first and then filled through outroData[outroData.Count - 1]. Names
        // therefore always land on the latest entry and must directly follow their title, and list
        // order is the top-to-bottom order on screen. Titles fetched by key follow the current
        // localisation.
        outroData.Add(new OutroElement(Manager.localisation.getText("out_gameidea")));
        outroData[outroData.Count - 1].names.Add("Leon Brandt");
        outroData[outroData.Count - 1].names.Add("Timo Kessler");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_exec")));
        outroData[outroData.Count - 1].names.Add("Holger Brinkmann");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_producer")));
        outroData[outroData.Count - 1].names.Add("Leon Brandt");
        outroData[outroData.Count - 1].names.Add("Jens Albrecht");
        // A literal title rather than a localisation key, so it reads the same in every language.
        outroData.Add(new OutroElement("Additional Project Management"));
        outroData[outroData.Count - 1].names.Add("Florian Seidel");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_gamedesign")));
        outroData[outroData.Count-1].names.Add("Leon Brandt");
        outroData[outroData.Count-1].names.Add("Selin Arkan");
        outroData[outroData.Count-1].names.Add("Reto Imhof");
        outroData[outroData.Count-1].names.Add("Nora Lüthi");
        outroData[outroData.Count-1].names.Add("Timo Kessler");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_programming")));
        outroData[outroData.Count-1].names.Add("Leon Brandt");
        outroData[outroData.Count-1].names.Add("Reto Imhof");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_leadgraphics")));
        outroData[outroData.Count-1].names.Add("Timo Kessler");
        outroData.Add(new OutroElement("Compositing & Animation Cut Scenes"));
        outroData[outroData.Count - 1].names.Add("Timo Kessler");
        outroData.Add(new OutroElement("Additional Cut Scene Background Coloration"));
        outroData[outroData.Count - 1].names.Add("Helga Fromm");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_charas")));
        outroData[outroData.Count - 1].names.Add("Timo Kessler");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_enviro")));
        outroData[outroData.Count-1].names.Add("Nora Lüthi");
        outroData.Add(new OutroElement("Dialogue & Inventory Sprites"));
        outroData[outroData.Count-1].names.Add("Selin Arkan");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_leadsound")));
        outroData[outroData.Count-1].names.Add("Selin Arkan");
        outroData.Add(new OutroElement("Localization Management"));
        outroData[outroData.Count - 1].names.Add("Florian Seidel");
        outroData.Add(new OutroElement("Tools & Mastering"));
        outroData[outroData.Count - 1].names.Add("Rene Vollmer");
        outroData[outroData.Count - 1].names.Add("Lukas Oberg");
        outroData[outroData.Count - 1].names.Add("Gregor Lenz");
        // SUBTITLE entry: generateOutro draws only its title, using the subtitle preset and no
        // elementSpace.
        outroData.Add(new OutroElement("SOUNDTRACK"));
        outroData[outroData.Count-1].type = OutroElementType.SUBTITLE;
        outroData.Add(new OutroElement(Manager.localisation.getText("out_composer")));
        outroData[outroData.Count-1].names.Add("Erik Halvorsen");

        // Both branches create the musicians entry, so the line added after the branch lands on it
        // in either language.
        if (german)
        {
            outroData.Add(new OutroElement("Musiker"));
            outroData[outroData.Count - 1].names.Add("Severin Gisler (Trompete)");
            outroData[outroData.Count - 1].names.Add("Dario Rüegg (Kontrabass)");
        }
        else
        {
            outroData.Add(new OutroElement("Musicans"));
            outroData[outroData.Count - 1].names.Add("Severin Gisler (Trumpet)");
            outroData[outroData.Count - 1].names.Add("Dario Rüegg (Contrabass)");
        }
        
        // Appended after the branch, so it follows the two language-specific lines of the same
        // entry.
        outroData[outroData.Count - 1].names.Add("Flurin Tanner (Banjo)");
        
        outroData.Add(new OutroElement("Mixing & Mastering"));
        outroData[outroData.Count-1].names.Add("Konrad Ebert");
        outroData.Add(new OutroElement("Cut Scenes Sound"));
        outroData[outroData.Count-1].names.Add("Roman Kälin");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_gamesound")));
        outroData[outroData.Count-1].names.Add("Selin Arkan");

        // Each branch adds a SUBTITLE heading followed by a NORMAL entry. The names after the
        // branch attach to that NORMAL entry, because it is the last one added.
        if (german)
        {
            outroData.Add(new OutroElement("QUALITäTSABNAHME"));
            outroData[outroData.Count - 1].type = OutroElementType.SUBTITLE;
            outroData.Add(new OutroElement("Für Lorvezo"));
        }
        else
        {
            outroData.Add(new OutroElement("QUALITY ASSURANCE"));
            outroData[outroData.Count - 1].type = OutroElementType.SUBTITLE;
            outroData.Add(new OutroElement("For Lorvezo"));
        }

        outroData[outroData.Count-1].names.Add("Cyrill Amstutz");
        outroData[outroData.Count-1].names.Add("Livia Hofstetter");
        outroData[outroData.Count-1].names.Add("Marco Bühler");
        outroData[outroData.Count-1].names.Add("Emre Toprak");
        outroData[outroData.Count-1].names.Add("Hannes Brügger");
        outroData[outroData.Count-1].names.Add("Jonas Stucki");
        outroData[outroData.Count-1].names.Add("Fabian Zaugg");
        outroData[outroData.Count-1].names.Add("Chiara Bellini");
        outroData[outroData.Count-1].names.Add("Remo Bachmann");
        outroData[outroData.Count-1].names.Add("Gian Bieri");
        outroData[outroData.Count-1].names.Add("Cedric Moser");
        outroData[outroData.Count-1].names.Add("Lorenz Aebi");
        outroData[outroData.Count-1].names.Add("Yannick Lüscher");
        outroData[outroData.Count-1].names.Add("Regula Kessler");
        // Only the title differs by language. The names after the branch are shared.
        if (german)
        {
            outroData.Add(new OutroElement("Für Zallelia Entertainmaent"));
        }
        else
        {
            outroData.Add(new OutroElement("For Zallelia Entertainmaent"));
        }

        outroData[outroData.Count - 1].names.Add("Torben Haas");
        outroData[outroData.Count - 1].names.Add("Vanessa Roth");
        outroData[outroData.Count - 1].names.Add("Moritz Lange");
        outroData[outroData.Count-1].names.Add("Jens Albrecht");
        outroData[outroData.Count-1].names.Add("Florian Seidel");
        outroData[outroData.Count - 1].names.Add("Dennis Kraft");
        outroData[outroData.Count - 1].names.Add("Katrin Vogt");
        outroData[outroData.Count - 1].names.Add("Oliver Sander");
        outroData[outroData.Count - 1].names.Add("Gregor Lenz");
        // COMPANY entry: drawn with the company preset and preceded by companyYSpaceBefore, since
        // it is not the first entry.
        outroData.Add(new OutroElement("LORVEZO"));
        outroData[outroData.Count - 1].type = OutroElementType.COMPANY;
        outroData.Add(new OutroElement("Project Juggler & Fun Maker"));
        outroData[outroData.Count - 1].names.Add("Leon Brandt");
        outroData.Add(new OutroElement("Mistress of Visual Kung-Fu & Sound Stuff"));
        outroData[outroData.Count - 1].names.Add("Selin Arkan");
        outroData.Add(new OutroElement("Code Wizard & Treasure Manager"));
        outroData[outroData.Count - 1].names.Add("Reto Imhof");
        outroData.Add(new OutroElement("Digital Terraformer & Color Huntress"));
        outroData[outroData.Count - 1].names.Add("Nora Lüthi");
        outroData.Add(new OutroElement("Digital Pupeteer & Pixel Puncher"));
        outroData[outroData.Count - 1].names.Add("Timo Kessler");
        // Created before the branch, so both language variants add their lines to this one entry.
        outroData.Add(new OutroElement(Manager.localisation.getText("out_specialthx")));

        if (german)
        {
            outroData[outroData.Count - 1].names.Add("Zürcher Hochschule der Künste");
            outroData[outroData.Count - 1].names.Add("Pasta Koch Cyrill Amstutz");
        }
        else
        {
            outroData[outroData.Count - 1].names.Add("Zurich Univerity of Arts");
            outroData[outroData.Count - 1].names.Add("Pastakoch Cyrill Amstutz");
        }

        // Whole entries differ by language here. Both branches add five entries with 5, 2, 4, 4
        // and 6 lines, so the column has the same number of lines in either language.
        if (german)
        {
            outroData.Add(new OutroElement("Leon Brandt dankt"));
            outroData[outroData.Count - 1].names.Add("Meinen täglichen Lichtblick Mila R.");
            outroData[outroData.Count - 1].names.Add("Coding Sparring-Partner Tarvo K.L.M.");
            outroData[outroData.Count - 1].names.Add("Der besten aller Freunde Helga F.");
            outroData[outroData.Count - 1].names.Add("Dem süssen Monsterkätzchen Minka");
            outroData[outroData.Count - 1].names.Add("Einem verrücken Mädchen");
            outroData.Add(new OutroElement("Selin Arkan dankt"));
            outroData[outroData.Count - 1].names.Add("Lieblingsmensch Reto I.");
            outroData[outroData.Count - 1].names.Add("Egopusher Vreni & Ruedi I.");
            outroData.Add(new OutroElement("Reto Imhof dankt"));
            outroData[outroData.Count - 1].names.Add("Lieblingsmenschen Selin A.");
            outroData[outroData.Count - 1].names.Add("Weitgereister Bruder Pirmin I.");
            outroData[outroData.Count - 1].names.Add("Meinen 4 super WG-Mitbewohner");
            outroData[outroData.Count - 1].names.Add("Dem Erfinder des Transistors");
            outroData.Add(new OutroElement("Nora Lüthi dankt"));
            outroData[outroData.Count - 1].names.Add("Glücksbärchi Cyrill A.");
            outroData[outroData.Count - 1].names.Add("Glücksbärchi Supermami Margrit A.");
            outroData[outroData.Count - 1].names.Add("All meinen verrückten Freunden");
            outroData[outroData.Count - 1].names.Add("Notfall Katzenbilder");
            outroData.Add(new OutroElement("Timo Kessler dankt"));
            outroData[outroData.Count - 1].names.Add("Meinem Lieblingsaffen Levin H.");
            outroData[outroData.Count - 1].names.Add("Bestaa Brudaa Jonah K.");
            outroData[outroData.Count - 1].names.Add("Superfrau Sophie T.");
            outroData[outroData.Count - 1].names.Add("Den tollen Leuten um mich herum");
            outroData[outroData.Count - 1].names.Add("Dem Erfinder des Kaffees");
            outroData[outroData.Count - 1].names.Add("Einem Narr");
        }
        else
        {
            outroData.Add(new OutroElement("Leon Brandt thanks"));
            outroData[outroData.Count - 1].names.Add("My daily Sunshine Mila R.");
            outroData[outroData.Count - 1].names.Add("Coding Sparring-Partner Tarvo K.L.M.");
            outroData[outroData.Count - 1].names.Add("The bestest of Friends Helga F.");
            outroData[outroData.Count - 1].names.Add("The sweet Kitten-Monster Minka");
            outroData[outroData.Count - 1].names.Add("A crazy girl");
            outroData.Add(new OutroElement("Selin Arkan thanks"));
            outroData[outroData.Count - 1].names.Add("Most Favorite Human Reto I.");
            outroData[outroData.Count - 1].names.Add("Egobooster Vreni & Ruedi I.");
            outroData.Add(new OutroElement("Reto Imhof thanks"));
            outroData[outroData.Count - 1].names.Add("Most Favorite Human Selin A.");
            outroData[outroData.Count - 1].names.Add("Much-traveled Bro Pirmin I.");
            outroData[outroData.Count - 1].names.Add("My 4 awesome flat share mates");
            outroData[outroData.Count - 1].names.Add("Inventor of the transistor");
            outroData.Add(new OutroElement("Nora Lüthi thanks"));
            outroData[outroData.Count - 1].names.Add("Fluffy Carebear Cyrill A.");
            outroData[outroData.Count - 1].names.Add("Carebear Supermum Margrit A.");
            outroData[outroData.Count - 1].names.Add("All my crazy friends");
            outroData[outroData.Count - 1].names.Add("Emergency Kitten Pictures");
            outroData.Add(new OutroElement("Timo Kessler thanks"));
            outroData[outroData.Count - 1].names.Add("My Favorite Monkey Levin H.");
            outroData[outroData.Count - 1].names.Add("Best Bro Jonah K.");
            outroData[outroData.Count - 1].names.Add("Superwoman Sophie T.");
            outroData[outroData.Count - 1].names.Add("The awesome people around me");
            outroData[outroData.Count - 1].names.Add("Inventor of Coffee");
            outroData[outroData.Count - 1].names.Add("A fool");
        }

        // The title is chosen by language. The six lines after it are shared.
        if (german)
        {
            outroData.Add(new OutroElement("Die Besten (Gross-)Eltern"));
        }
        else
        {
            outroData.Add(new OutroElement("Most Awesome (Grand)Parents"));
        }

        outroData[outroData.Count-1].names.Add("Rolf Senn & Doris Brandt");
        outroData[outroData.Count-1].names.Add("Ayla & Kemal Arkan");
        outroData[outroData.Count-1].names.Add("Vreni & Ruedi Imhof");
        outroData[outroData.Count-1].names.Add("Elsbeth & Hugo Lüthi");
        outroData[outroData.Count-1].names.Add("Regula & Anton Kessler");
        outroData[outroData.Count-1].names.Add("Monique & Walo Bärtschi");

        // Second COMPANY heading, again only a title. The entries after it are ordinary NORMAL
        // entries.
        outroData.Add(new OutroElement("ZALLELIA ENTERTAINMENT"));
        outroData[outroData.Count - 1].type = OutroElementType.COMPANY;
        outroData.Add(new OutroElement(Manager.localisation.getText("out_ceo")));
        outroData[outroData.Count - 1].names.Add("Holger Brinkmann");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_ceoassi")));
        outroData[outroData.Count - 1].names.Add("Anja Kiel");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_studiomgt")));
        outroData[outroData.Count - 1].names.Add("Henning Roloff");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_pr")));
        outroData[outroData.Count-1].names.Add("Melanie Hartwig");
        outroData[outroData.Count-1].names.Add("Holger Brinkmann");
        outroData[outroData.Count-1].names.Add("Julia Reimers");
        outroData[outroData.Count-1].names.Add("Merle Otten");
        outroData[outroData.Count-1].names.Add("Patrick Nowak");
        outroData[outroData.Count-1].names.Add("Sascha Wendt");
        outroData[outroData.Count-1].names.Add("Larissa Quandt");
        outroData[outroData.Count-1].names.Add("Bettina Kroll");
        outroData[outroData.Count-1].names.Add("Imke Sievers");
        outroData[outroData.Count-1].names.Add("Hauke Brandes");
        outroData[outroData.Count-1].names.Add("Ole Petersen");
        outroData[outroData.Count-1].names.Add("Finn Grote");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_communitymgt")));

        // The title comes from localisation. The branch only chooses between two sets of six
        // lines.
        if (german)
        {
            outroData[outroData.Count - 1].names.Add("Bjarne 'Bolt' Ahlers");
            outroData[outroData.Count - 1].names.Add("Kilian 'Runestone' Fricke");
            outroData[outroData.Count - 1].names.Add("Lars Henrik Pawlak");
            outroData[outroData.Count - 1].names.Add("Tobias 'Eloquentia' Marx");
            outroData[outroData.Count - 1].names.Add("Philipp 'El Zed' Dorn");
            outroData[outroData.Count - 1].names.Add("Tessa Kuhlmann");
        }
        else
        {
            outroData[outroData.Count - 1].names.Add("Bjarne Ahlers");
            outroData[outroData.Count - 1].names.Add("Kilian Fricke");
            outroData[outroData.Count - 1].names.Add("Lars Henrik Pawlak");
            outroData[outroData.Count - 1].names.Add("Tobias Marx");
            outroData[outroData.Count - 1].names.Add("Philipp Dorn");
            outroData[outroData.Count - 1].names.Add("Tessa Kuhlmann");
        }

        // From here to the end no entry depends on the language flag.
        outroData.Add(new OutroElement(Manager.localisation.getText("out_productmgt")));
        outroData[outroData.Count-1].names.Add("Rainer Wiebe");
        outroData[outroData.Count-1].names.Add("Sascha Wendt");
        outroData[outroData.Count-1].names.Add("Arne Kroll");
        outroData[outroData.Count-1].names.Add("Noa Lichtner");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_sales")));
        outroData[outroData.Count-1].names.Add("Holger Brinkmann");
        outroData[outroData.Count-1].names.Add("Jens Albrecht");
        outroData[outroData.Count-1].names.Add("Sascha Wendt");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_specops")));
        outroData[outroData.Count-1].names.Add("Benedikt Schwan");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_sup")));
        outroData[outroData.Count-1].names.Add("Katrin Vogt");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_hr")));
        outroData[outroData.Count-1].names.Add("Wiebke Ernst");
        outroData[outroData.Count-1].names.Add("Gudrun Falk");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_coverart")));
        outroData[outroData.Count-1].names.Add("Nadine Beck");
        outroData.Add(new OutroElement("Box Art"));
        outroData[outroData.Count-1].names.Add("Ricarda Holm");
        outroData[outroData.Count-1].names.Add("Volker Kranz (Kranzgrafik)");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_manual")));
        outroData[outroData.Count-1].names.Add("Arne Kroll");
        outroData[outroData.Count-1].names.Add("Volker Kranz (Kranzgrafik)");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_website")));
        outroData[outroData.Count-1].names.Add("Volker Kranz (Kranzgrafik)");
        outroData.Add(new OutroElement(Manager.localisation.getText("out_eurovideo")));
        outroData[outroData.Count-1].names.Add("Ludger Pohl");
        outroData[outroData.Count-1].names.Add("Gerrit Kuhn");
        outroData[outroData.Count-1].names.Add("Detlef Rahn");
        outroData[outroData.Count-1].names.Add("Eckhard Wiese");
        // This is the last entry in the list. Its final line ends the column, and textCurveTarget
        // is placed from where the cursor stops after it.
        outroData.Add(new OutroElement(Manager.localisation.getText("out_daedelicthx")));
        outroData[outroData.Count-1].names.Add("Ludger Pohl");
        outroData[outroData.Count-1].names.Add("Sonja Kellner");
        outroData[outroData.Count-1].names.Add("Malik Ostermann");
        outroData[outroData.Count-1].names.Add("Jasper Lohse");
        outroData[outroData.Count-1].names.Add("Miriam Tews");
        outroData[outroData.Count-1].names.Add("Lotte Garbe");
        outroData[outroData.Count-1].names.Add("Emil Garbe");
        outroData[outroData.Count-1].names.Add("Henri Garbe");
        outroData[outroData.Count-1].names.Add("Brigitte & Werner Albrecht");
        outroData[outroData.Count-1].names.Add("Femke Albrecht");
        outroData[outroData.Count-1].names.Add("Ansgar Albrecht");
        outroData[outroData.Count-1].names.Add("Dirk Seidel");
        outroData[outroData.Count-1].names.Add("Horst Seidel");
        outroData[outroData.Count-1].names.Add("Renate Seidel");
        outroData[outroData.Count-1].names.Add("Bodo Janke");
        outroData[outroData.Count-1].names.Add("Marvin Stenzel");
        outroData[outroData.Count-1].names.Add("Uwe Kraft");
        outroData[outroData.Count-1].names.Add("Silke Brauer");
    }

    /**
     * Uses the prepared data structure to create the outro game objects
     */
    private void generateOutro()
    {
        // Makes a single pass in list order. Each case places its text at the cursor, then moves
        // the cursor down by that text's height plus the matching gap. For a NORMAL entry with n
        // names the drop is titleHeight + titleYSpace + n × (nameHeight + nameYSpace) +
        // elementSpace. With heights 0.1 and 0.08 and two names that is 0.19 + 2 × 0.17 + 0.08 =
        // 0.61.
        for (int i = 0; i < outroData.Count; i++)
        {
            // An entry type without a case here creates nothing and leaves the cursor unchanged.
            switch (outroData[i].type) 
            {
                case OutroElementType.COMPANY:

                    // The gap above is skipped only for the very first entry, so a leading company
                    // heading sits at y 0.
                    if (i != 0) 
                    {
                        decreaseY(companyYSpaceBefore);
                    }

                    // Cloned at the world origin and then re-placed below, so the instantiation
                    // position does not matter.
                    tk2dTextMesh companyTitle = ((GameObject)Object.Instantiate(companyPreset, Vector3.zero, Quaternion.identity)).GetComponent<tk2dTextMesh>();
                    // Parenting comes before setting localPosition, so the cursor is read in this
                    // object's space and the line moves with the parent.
                    companyTitle.transform.parent = gameObject.transform;
                    companyTitle.transform.localPosition = position;
                    // Rotation and scale are copied from the preset's local values, since the
                    // clone now sits under a different parent.
                    companyTitle.transform.localRotation = companyPreset.transform.localRotation;
                    companyTitle.transform.localScale = companyPreset.transform.localScale;
                    // Activated explicitly, so the clone shows even if the preset is inactive.
                    companyTitle.gameObject.SetActive(true);
                    companyTitle.font = companyPreset.GetComponent<tk2dTextMesh>().font;
                    // Reading renderer.material gives the clone its own material instance, so
                    // setting this color leaves the preset's shared material unchanged.
                    companyTitle.renderer.material.color = companyPreset.GetComponent<TextColor>().defaultFontColor;
                    companyTitle.text = outroData[i].title;
                    // tk2dTextMesh applies font and text changes to its mesh on Commit, so Commit
                    // comes after both are set.
                    companyTitle.Commit();

                    // Moves down by the company height plus the after-gap. The names of a company
                    // entry are never drawn.
                    decreaseY(companyHeight + companyYSpaceAfter);
    
                    break;
                case OutroElementType.SUBTITLE:

                    // Same cloning steps as the company case, here with the subtitle preset.
                    tk2dTextMesh subTitle = ((GameObject)Object.Instantiate(subTitlePreset, Vector3.zero, Quaternion.identity)).GetComponent<tk2dTextMesh>();
                    subTitle.transform.parent = gameObject.transform;
                    subTitle.transform.localPosition = position;
                    subTitle.transform.localRotation = subTitlePreset.transform.localRotation;
                    subTitle.transform.localScale = subTitlePreset.transform.localScale;
                    subTitle.gameObject.SetActive(true);
                    subTitle.font = subTitlePreset.GetComponent<tk2dTextMesh>().font;
                    subTitle.renderer.material.color = subTitlePreset.GetComponent<TextColor>().defaultFontColor;
                    subTitle.text = outroData[i].title;
                    subTitle.Commit();

                    // Moves down by the subtitle height plus its gap, with no elementSpace.
                    decreaseY(subTitleHeight + subTitleYSpaceAfter);

                    break;
                case OutroElementType.NORMAL:
                    
                    // Title line of a NORMAL entry, cloned the same way from the title preset.
                    tk2dTextMesh title = ((GameObject)Object.Instantiate(titlePreset, Vector3.zero, Quaternion.identity)).GetComponent<tk2dTextMesh>();
                    title.transform.parent = gameObject.transform;
                    title.transform.localPosition = position;
                    title.transform.localRotation = titlePreset.transform.localRotation;
                    title.transform.localScale = titlePreset.transform.localScale;
                    title.gameObject.SetActive(true);
                    title.font = titlePreset.GetComponent<tk2dTextMesh>().font;
                    title.renderer.material.color = titlePreset.GetComponent<TextColor>().defaultFontColor;
                    title.text = outroData[i].title;
                    title.Commit();

                    decreaseY(titleHeight + titleYSpace);

                    // Each name gets its own clone from the name preset. An entry with no names
                    // yields only the title, titleYSpace and elementSpace.
                    for (int j = 0; j < outroData[i].names.Count; j++)
                    {
                        tk2dTextMesh name = ((GameObject)Object.Instantiate(namePreset, Vector3.zero, Quaternion.identity)).GetComponent<tk2dTextMesh>();
                        name.transform.parent = gameObject.transform;
                        // Each name is placed at the cursor as it stands after the title or the
                        // previous name.
                        name.transform.localPosition = position;
                        name.transform.localRotation = namePreset.transform.localRotation;
                        name.transform.localScale = namePreset.transform.localScale;
                        name.gameObject.SetActive(true);
                        name.font = namePreset.GetComponent<tk2dTextMesh>().font;
                        name.renderer.material.color = namePreset.GetComponent<TextColor>().defaultFontColor;
                        name.text = outroData[i].names[j];
                        name.Commit();

                        decreaseY(nameHeight + nameYSpace);
                    }

                    // Applied once per NORMAL entry, after its last name.
                    decreaseY(elementSpace);
                    break;
            }
        }
    }

    private void decreaseY(float inY)
    {
        // A positive input moves the cursor down. x and z stay unchanged, so every line shares one
        // column and one depth.
        position = new Vector3(position.x, position.y - inY, position.z);
    }
}
