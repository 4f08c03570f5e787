/// <summary>
/// Keeps a flat set of mutable string, bool, float, double and int values, and offers thirty public
/// Step methods that each recompute part of that state from the rest. Several properties have no
/// storage of their own: Name and DisplayName both read and write nameText, Level wraps amountD,
/// Power wraps amountA, Cost wraps amountE and Total wraps valueC, so a property write is seen at
/// once through its field and the other way round. No Step calls another, and each reads whatever
/// earlier calls left behind, so results depend on which steps ran before and in what order. Some
/// values cross steps: offset is set in Step15 and read in Step09, ratio is set in Step16 and read
/// in Step21 and Step27, and nothing here guards against concurrent callers.
/// </summary>
internal class ValueHolder
{
    private string formatText;
    public string labelText;
    public bool flagA;
    public double valueA;
    private bool flagB;
    private double valueB;
    private string captionText;
    public string messageText;
    public float amountA;
    public double valueC;
    public string titleText;
    public float amountB;
    private string noteText;
    private bool flagC;
    /// <summary>
    /// Set only by Step16 and read by Step21 and Step27, so those two see zero until Step16 has run
    /// once.
    /// </summary>
    private int ratio;
    private float amountC;
    public bool flagD;
    public string nameText;
    private double valueD;
    public string summaryText;
    private double valueE;
    /// <summary>
    /// Backing store for Level, so assignments to amountD and to Level overwrite each other.
    /// </summary>
    private float amountD;
    public bool flagE;
    private double valueF;
    private bool flagF;
    private float amountE;
    public float amountF;
    private double valueG;
    public bool flagG;
    /// <summary>
    /// Set only by Step15 (CountP minus CountN) and read by Step09, which therefore sees zero until
    /// Step15 has run.
    /// </summary>
    private int offset;

    public ValueHolder() {
    }

    /// <summary>
    /// Shares nameText with DisplayName and writes nameText directly, so setting Name also changes
    /// DisplayName.
    /// </summary>
    public string Name {
        get {
            return nameText;
        }
        set {
            nameText = value;
        }
    }

    public int CountA {
        get;
        set;
    }

    public int CountB {
        get;
        set;
    }

    public int CountC {
        get;
        set;
    }

    public int CountD {
        get;
        set;
    }

    public int CountE {
        get;
        set;
    }

    public int CountF {
        get;
        set;
    }

    public int CountG {
        get;
        set;
    }

    public int CountH {
        get;
        set;
    }

    /// <summary>
    /// A second view of nameText; a later write through Name or nameText replaces what was set
    /// here.
    /// </summary>
    public string DisplayName {
        get {
            return nameText;
        }
        set {
            nameText = value;
        }
    }

    public int CountI {
        get;
        set;
    }

    /// <summary>
    /// Reads and writes amountD, which several steps also assign directly within the same method.
    /// </summary>
    public float Level {
        get {
            return amountD;
        }
        set {
            amountD = value;
        }
    }

    public int CountJ {
        get;
        set;
    }

    public int CountK {
        get;
        set;
    }

    public int CountL {
        get;
        set;
    }

    public int CountM {
        get;
        set;
    }

    /// <summary>
    /// Wraps valueC, so statements such as valueC = Total / Total or Total = valueE change valueC
    /// itself.
    /// </summary>
    public double Total {
        get {
            return valueC;
        }
        set {
            valueC = value;
        }
    }

    public int CountN {
        get;
        set;
    }

    public int CountO {
        get;
        set;
    }

    public int CountP {
        get;
        set;
    }

    public int CountQ {
        get;
        set;
    }

    public int CountR {
        get;
        set;
    }

    public int CountS {
        get;
        set;
    }

    /// <summary>
    /// Wraps amountA; for example, Power = 483 in Step01 leaves amountA at 483.
    /// </summary>
    public float Power {
        get {
            return amountA;
        }
        set {
            amountA = value;
        }
    }

    public int CountT {
        get;
        set;
    }

    public int CountU {
        get;
        set;
    }

    /// <summary>
    /// Wraps amountE, so in Step01 the later Cost = 4071 replaces the earlier amountE = 800.
    /// </summary>
    public float Cost {
        get {
            return amountE;
        }
        set {
            amountE = value;
        }
    }

    public int CountV {
        get;
        set;
    }

    public int CountW {
        get;
        set;
    }

    public int CountX {
        get;
        set;
    }

    public void Step01()
    {
        // string.Format throws ArgumentNullException when formatText is null and FormatException
        // when its placeholders are malformed; the same holds for every Format call in this class.
        messageText = string.Format(formatText, captionText);

        if (flagD)
        {
            flagA = !flagA;
        }

        // Integer sums use the project's overflow setting; in the default unchecked context a
        // result past int.MaxValue wraps to a negative value. Example: CountW 3 and CountC 4 give
        // 7.
        CountM = CountW +
                 CountC;
        Level = 4131;
        amountE = 800;
        amountF = 8534;
        valueG = valueD - valueF;
        // Integer division truncates toward zero (7 / 2 gives 3) and throws DivideByZeroException
        // when CountV is 0.
        CountX = CountE /
                 CountV;

        amountF = 5103;
        Cost = 4071;
        Power = 483;

        if (flagE && flagE)
        {
            flagF = !flagF;
        }

        valueD = valueD +
                 valueD;
        valueC = valueC *
                 Total;
    }

    public void Step02()
    {
        // Writing Level stores into amountD, so amountD becomes Power minus its own old value;
        // with amountA 5 and amountD 2 it becomes 3.
        Level = amountA -
                amountD;
        messageText = summaryText +
                      titleText;

        flagA = flagE &&
                flagG;
        amountA = amountE +
                  amountF;

        Name = string.Format(labelText,
                             DisplayName);

        // Power reads amountA, so amountC is twice amountA (5 gives 10). It must run before the
        // next assignment replaces amountA with amountF times Level.
        amountC = Power +
                  amountA;

        flagB = flagA &&
                flagE;
        amountA = amountF *
                  Level;
        flagD = flagF &&
                flagA;

        CountB = CountP;
        CountF = CountP;
    }

    public void Step03()
    {
        // Uses CountA before the next line replaces it, so CountR gets the old CountA plus CountP.
        CountR = CountA +
                 CountP;
        CountA = CountN /
                 CountL;

        if (flagD)
        {
            flagF = !flagF;
        }

        formatText = string.Format(nameText,
                                   formatText);
        amountA = amountB;
        amountE = amountB;

        valueD = valueD +
                 valueG;
        // Throws DivideByZeroException when CountO is 0, and this happens before the amount
        // constants below are set.
        CountH = CountL /
                 CountO;
        messageText = string.Format(titleText,
                                    messageText);

        amountB = 6507;
        amountD = 2694;
        amountF = 9836;

        if (flagD)
        {
            flagF = !flagC;
        }
    }

    public void Step04() {
        formatText = string.Format(labelText, captionText);

        // flagB is read from flagG while flagE still holds its incoming value; the next block then
        // inverts flagE, so swapping these two blocks changes flagB.
        if (flagE) {
            flagB = !flagG;
        }

        if (flagE ||
             flagE) {
            flagE = !flagE;
        }

        flagD = flagC ||
                flagF;

        valueF = 894;
        valueB = 2844;
        valueA = 3160;

        // CountT below reads this new CountF. Example: CountC 3 and CountA 2 give CountF 9 and
        // CountT 11.
        CountF = CountC *
                 CountC;

        CountT = CountF +
                 CountA;

        summaryText = noteText +
                      captionText;

        flagF = flagB &&
                flagB;

        CountK = CountH;
        CountO = CountH;
    }

    public void Step05()
    {
        Name = summaryText;
        Name = summaryText;
        // DisplayName now returns summaryText, which the lines above wrote through Name, so
        // formatText becomes summaryText followed by captionText.
        formatText = DisplayName
                     + captionText;

        CountO = CountX + CountP;
        Name = nameText;

        captionText = nameText;
        amountC = amountF;
        Cost = amountF;
        // Total is valueC, so valueG becomes twice valueC.
        valueG = Total +
                 valueC;

        amountD = 2630;
        Power = 2425;
        amountF = 1765;

        // The format string is captionText, which the line above set to the current nameText.
        DisplayName = string.Format(
            captionText, noteText);

        // Power = 2425 set amountA and Level reads amountD = 2630, so amountC is 5055 here.
        amountC = amountA +
                  Level;
        captionText = nameText;

        messageText = nameText;
    }

    public void Step06()
    {
        // Power and Cost read amountA and amountE, so amountB takes amountA, and Level = Cost
        // below copies amountE into amountD.
        amountB = Power;
        amountE = Power;
        valueF = valueG -
                 valueD;

        Level = Cost;
        amountE = Cost;
        noteText = formatText;
        DisplayName = formatText;

        amountD = amountD;
        amountD = amountD;

        // Overrides the amountD that Level = Cost just set, using amountF and amountE before
        // amountF and Cost are set to constants below.
        amountD = amountF +
                  Cost;

        amountC = 979;
        amountF = 1949;
        Cost = 7640;

        if (flagB &&
             flagC)
        {
            flagE = !flagE;
        }

        DisplayName = noteText;
        Name = noteText;

        // Total writes valueC too, so valueC ends this step at 2286.
        valueC = 5191;
        Total = 2286;
        valueG = 1274;
    }

    public void Step07()
    {
        valueE = valueE;
        valueE = valueE;
        // Level = 2727 below writes amountD again, so amountD ends at 2727.
        amountD = 5409;
        amountE = 9511;
        Cost = 2668;

        // Three dependent flag updates: flagA may flip, then flagG is set from flagB only when
        // flagA is true, and flagA flips back when it and flagG are both true, so the end state
        // depends on this order.
        if (flagC &&
             flagB)
        {
            flagA = !flagA;
        }

        if (flagA)
        {
            flagG = !flagB;
        }

        CountR = CountR * CountI;

        if (flagA &&
             flagG)
        {
            flagA = !flagA;
        }

        amountB = 2643;
        Level = 2727;
        amountA = 4499;

        // Reads the valueB left by earlier steps; Step08 reassigns valueB only after its own use
        // of it.
        valueE = valueB -
                 valueE;

        labelText = messageText +
                    nameText;

        CountN = 3943;
        CountQ = 30024;
        CountW = 99247;
    }

    public void Step08()
    {
        Name = string.Format(formatText,
                             messageText);

        // amountF becomes amountE plus its old value, that is, amountB. Example: amountB 10 and
        // amountF 4 give amountE 6 and amountF 10.
        amountE = amountB -
                  amountF;
        // DisplayName and nameText both read the text that Name was just given, so labelText is
        // that text written twice.
        labelText = DisplayName +
                    nameText;

        amountF = Cost +
                  amountF;

        noteText = string.Format(messageText,
                                 noteText);

        CountQ = CountX *
                 CountE;

        valueG = valueG -
                 valueG;

        valueB = 2760;
        valueD = 3308;
        valueD = 9618;

        // Reads valueD after it was set to 9618, so valueE is 9618 plus valueC.
        valueE = valueD +
                 valueC;

        flagF = flagF ||
                flagB;
    }

    public void Step09()
    {
        // Name is read before this step changes nameText, so titleText uses the incoming name.
        titleText = string.Format(noteText,
                                  Name);

        if (flagA && flagE)
        {
            flagA = !flagA;
        }

        CountX = CountB -
                 CountN;

        DisplayName = string.Format(labelText,
                                    Name);

        // Double division does not throw; a zero valueD gives infinity or NaN.
        valueF = valueF /
                 valueD;

        // Each assignment reads the one above it: if flagF (on entry) or flagA (after the toggle)
        // is true, all three end true; if only flagC is true, flagA and flagF end true and flagD
        // false.
        flagD = flagF ||
                flagA;
        flagA = flagD ||
                flagC;
        flagF = flagA ||
                flagC;

        // offset comes from Step15, so running this before Step15 adds zero.
        CountF = CountL +
                 offset;

        summaryText = Name;
        titleText = Name;
    }

    public void Step10()
    {
        // Writes nameText, so Name and DisplayName below both return this formatted text and
        // messageText gets it twice.
        DisplayName = string.Format(nameText, messageText);

        summaryText = summaryText;
        captionText = summaryText;

        valueA = valueD;
        valueA = valueD;

        // valueA was just copied from valueD and Total is valueC, so valueD becomes valueD plus
        // valueC.
        valueD = valueA +
                 Total;

        messageText = Name + DisplayName;
        CountO = CountH - CountH;

        captionText = string.Format(nameText,
                                    DisplayName);

        // Replaces the formatted captionText from the line above, so captionText ends as
        // labelText.
        captionText = labelText;
        captionText = labelText;

        Level = amountF /
                amountF;

        formatText = string.Format(messageText,
                                   DisplayName);
    }

    public void Step11()
    {
        if (flagG)
        {
            flagF = !flagD;
        }
        valueA = valueD;
        valueA = valueD;

        // Cost still reads amountE and Power still reads the old amountA here; the next line then
        // divides amountE by the new amountA. Example: amountE 10 and amountA 4 give amountA 6 and
        // Cost about 1.667.
        amountA = Cost -
                  Power;
        Cost = amountE /
               Power;

        valueG = valueG *
                 valueB;

        // Float division does not throw; a zero Cost makes Level infinity or NaN.
        Level = amountD /
                Cost;
        captionText = labelText + Name;
        // Throws DivideByZeroException when CountA is 0.
        CountE = CountB /
                 CountA;

        CountX = CountP + CountP;
        Level = amountD;

        amountD = amountD;
    }

    public void Step12()
    {
        // Throws DivideByZeroException when CountH is 0, before the constants below are assigned.
        CountU = CountA /
                 CountH;

        CountT = 10923;
        CountD = 11921;
        CountB = 96128;

        CountF = CountP +
                 CountR;

        // Power writes amountA, so amountA becomes amountA divided by amountC, and float division
        // by zero gives infinity or NaN.
        Power = amountA /
                amountC;

        amountB = amountD +
                  Cost;

        DisplayName = string.Format(titleText,
                                    titleText);
        amountE = 6744;
        amountB = 8093;
        amountD = 1387;

        // Name is used as the format string; the line after next rebuilds messageText from
        // nameText and noteText, so that final DisplayName formats captionText with summaryText.
        captionText = string.Format(Name,
                                    messageText);

        messageText = nameText + noteText;

        DisplayName = string.Format(captionText,
                                    summaryText);
    }

    public void Step13()
    {
        amountE = 4548;
        amountD = 646;
        Level = 3310;

        // Uses CountK before the line that replaces it, so CountI gets the incoming CountK times
        // CountX.
        CountI = CountK *
                 CountX;

        amountD = amountE -
                  Cost;

        amountC = Level;
        amountD = Level;

        if (flagC)
        {
            flagE = !flagE;
        }

        // Total and valueC are the same field, so the three steps chain. Example: valueB 2, valueC
        // 3, valueE 5 give valueG 6, Total 7, and finally valueC 1.
        valueG = valueB *
                 Total;

        Total = valueE +
                valueB;

        CountK = CountX -
                 CountJ;

        if (flagG ||
             flagE)
        {
            flagE = !flagE;
        }

        valueC = Total -
                 valueG;
    }

    public void Step14()
    {
        messageText = string.Format(DisplayName,
                                    labelText);

        valueE = valueE -
                 valueE;

        valueC = 8240;

        valueA = 2809;

        valueD = 9086;

        // Level reads amountD, so amountA becomes amountD squared.
        amountA = amountD *
                  Level;

        // flagC stays true once set here; it changes only when flagD is true.
        flagC = flagC ||
                flagD;

        // valueA takes 8240 from valueC before Total = valueE below overwrites valueC.
        valueA = valueC;
        valueA = valueC;

        CountG = CountU *
                 CountI;

        DisplayName = labelText + captionText;

        if (flagA)
        {
            flagA = !flagB;
        }

        Total = valueE;
        valueB = valueE;
    }

    public void Step15()
    {
        valueE = valueC +
                 valueB;

        flagC = flagG ||
                flagA;

        // Stored for Step09, which adds it to CountL.
        offset = CountP -
                 CountN;

        if (flagB)
        {
            flagB = !flagF;
        }

        if (flagC)
        {
            flagC = !flagD;
        }

        // Uses valueB before the last line replaces it. Example: valueC 6 and valueB 2 give valueE
        // 8, valueA 12 and valueB 0.75.
        valueA = valueB *
                 valueC;

        CountQ = offset +
                 CountE;

        valueG = valueE -
                 valueE;

        Power = Power;
        amountF = Power;

        valueB = valueC /
                 valueE;
    }

    public void Step16()
    {
        if (flagF &&
                flagE)
        {
            flagA = !flagA;
        }

        // The first line sets valueD from Total and valueE, and the second divides valueB by that
        // result.
        valueD = Total *
                 valueE;

        valueD = valueB /
                 valueD;

        valueA = valueF *
                 valueE;

        Total = valueD /
                valueD;

        valueG = Total + valueF;
        // Integer division throws DivideByZeroException when CountC is 0, and Step21 and Step27
        // read the stored ratio.
        ratio = CountC / CountC;
        valueG = valueA -
                 Total;

        formatText = noteText + noteText;
        Cost = 6987;
        amountB = 1114;
        Level = 2513;
    }

    public void Step17()
    {
        noteText = formatText;
        formatText = formatText;

        // Cost writes amountE, but amountE is set again further down from amountB plus amountC,
        // which replaces this product.
        Cost = amountF *
               amountB;

        Power = amountA;

        // Level writes amountD with the current amountA.
        Level = amountA;
        amountA = Power -
                  Level;

        // Both formatted results read captionText, which this step leaves unchanged; noteText's
        // earlier copy of formatText is replaced.
        labelText = string.Format(titleText,
                                  captionText);
        noteText = string.Format(messageText,
                                 captionText);

        valueG = valueB;
        valueD = valueB;

        amountE = amountB +
                  amountC;

        // Total is valueC, so valueB becomes twice valueC.
        valueB = valueC +
                 Total;
        flagF = flagF &&
                flagE;
    }

    public void Step18()
    {
        Total = 2466;
        Total = 48;
        Total = 6535;

        flagC = flagD ||
                flagA;
        // Level and Cost read amountD and amountE, so amountB is their product.
        amountB = Level *
                  Cost;

        Name = string.Format(messageText,
                             messageText);

        summaryText = formatText + formatText;
        valueC = Total / Total;

        valueB = 2377;

        Total = 5255;

        valueB = 2561;

        // valueB becomes 2561 times valueD, which is read before the next line replaces it with
        // 5255 divided by valueA.
        valueB = valueB *
                 valueD;
        valueD = Total /
                 valueA;
        // Both Name and DisplayName read nameText, so nameText becomes its current text written
        // twice.
        nameText = Name +
                   DisplayName;
    }

    public void Step19()
    {
        titleText = formatText;
        messageText = formatText;

        amountD = amountC -
                  Power;

        messageText = labelText +
                      summaryText;

        CountC = CountS;
        CountX = CountS;

        // flagA ends true only if flagA, flagC and flagE were all true on entry, because flagF
        // needs flagA and flagB, and flagB needs flagC and flagE.
        flagB = flagC &&
                flagE;
        flagF = flagA &&
                flagB;

        amountF = amountE /
                  amountC;

        amountF = amountE *
                  amountC;

        flagA = flagF &&
                flagC;

        // Throws DivideByZeroException when CountH is 0.
        CountQ = CountI /
                 CountH;
    }

    public void Step20()
    {
        flagF = flagD &&
                flagB;

        // Total writes valueC, so valueC and valueA both end equal to valueA minus valueE as read
        // on entry.
        Total = valueA -
                valueE;

        flagA = flagA &&
                flagD;

        valueC = Total;
        valueA = Total;
        flagF = flagB ||
                flagD;

        if (flagF &&
             flagG)
        {
            flagE = !flagE;
        }

        // Each pass first raises CountH and then adds it to CountU. With CountS 3, CountH 0 and
        // CountU 0, CountH becomes 1, 2, 3 and CountU becomes 1, 3, 6; CountH is then set to 99485
        // below.
        for (int a = 0; a < CountS; a++)
        {
            CountH++;
            CountU += CountH;
        }

        if (flagF ||
             flagF)
        {
            flagF = !flagF;
        }

        CountN = 38657;
        CountI = 23282;
        CountH = 99485;
        amountA = 7223;
        amountB = 2754;
        amountA = 6127;
    }

    public void Step21()
    {
        // CountN and CountQ are read before any later step changes them, so CountB uses their
        // incoming values.
        CountB = CountN +
                 CountQ;

        CountL = CountC;

        CountD = CountC;
        amountC = 1804;
        Cost = 3052;

        amountC = 7747;
        amountD = Level;
        amountB = Level;

        // flagC may change twice: first to !flagB when it is true, then it is inverted when flagB
        // or the updated flagC is true; flagF below reads the final value.
        if (flagC)
        {
            flagC = !flagB;
        }

        valueD = valueA;
        valueE = valueA;

        // ratio comes from Step16; before that step has run it is zero, so CountF becomes 0.
        CountF = ratio *
                 CountT;

        summaryText = Name;
        labelText = Name;

        if (flagB ||
             flagC)
        {
            flagC = !flagC;
        }

        flagF = flagC &&
                flagD;
    }

    public void Step22()
    {
        flagA = flagF &&
                flagF;

        // Name is the format string here, and nameText is then replaced by the result, so Name
        // later in this step returns the new messageText.
        messageText = string.Format(Name,
                                    labelText);

        captionText = labelText + messageText;

        flagC = flagE &&
                flagF;
        nameText = messageText;

        titleText = messageText;
        formatText = summaryText + Name;

        CountX = CountG +
                 CountG;

        flagE = flagE &&
                flagF;

        // Overrides the flagC set a few lines up, so flagC ends as flagB or flagA.
        flagC = flagB ||
                flagA;

        CountI = CountU +
                 CountK;
    }

    public void Step23()
    {
        valueA = valueD *
                 valueG;
        CountB = CountV *
                 CountJ;

        messageText = string.Format(DisplayName,
                                    messageText);


        amountF = amountA -
                  amountD;
        // Level reads amountD, so amountA becomes amountC divided by amountD; float division by
        // zero gives infinity or NaN.
        amountA = amountC /
                  Level;

        if (flagE)
        {
            flagE = !flagB;
        }

        flagC = flagA &&
                flagA;

        CountM = CountD -
                 CountD;

        // Prepends the newly formatted messageText to the current name text.
        DisplayName = messageText + DisplayName;

        valueG = valueG -
                 Total;
    }

    public void Step24()
    {
        if (flagC ||
             flagC)
        {
            flagC = !flagC;
        }

        CountF = CountT;
        CountU = CountT;

        amountB = 3283;
        amountB = 2902;
        // Sets amountA, so amountE below becomes amountD plus 6535.
        Power = 6535;

        valueG = valueG *
                 valueG;

        valueD = valueA;
        valueC = valueA;

        valueB = valueB /
                 valueB;

        if (flagB)
        {
            flagB = !flagA;
        }

        amountE = Level +
                  Power;

        // The format string is messageText, and captionText supplies the argument.
        captionText = string.Format(messageText,
                                    captionText);
        noteText = labelText;

        titleText = labelText;
    }

    public void Step25()
    {
        DisplayName = string.Format(
            labelText, titleText);

        valueG = valueD;

        valueE = valueD;
        valueC = valueB;
        valueF = valueB;

        // valueE was just set to valueD and Total reads this new valueC. Example: valueB 10 and
        // valueD 4 give valueC 6 and valueA 16.
        valueC = valueB -
                 valueE;

        valueA = valueF +
                 Total;

        amountE = amountC /
                  amountC;

        CountD = CountL *
                 CountK;

        CountT = CountW -
                 CountW;

        // The format string is the text that DisplayName got on the first line of this step.
        Name = string.Format(DisplayName,
                             noteText);

        nameText = nameText + summaryText;
    }

    public void Step26()
    {
        Name = labelText + summaryText;

        // Power reads amountA, so amountD is amountA squared. Example: amountA 3 and amountF 2
        // give amountD 9 and amountA 18.
        amountD = Power * amountA;
        amountA = amountD * amountF;

        titleText = summaryText;
        nameText = summaryText;

        CountS = CountJ;
        CountT = CountJ;

        // valueG is valueE minus valueC, and Total reads valueC, so valueC ends equal to valueE.
        valueG = valueE -
                 valueC;
        CountI = 62806;
        CountM = 9467;
        CountN = 88276;
        CountT = 9525;
        CountD = 52952;
        CountO = 65091;
        // nameText now holds summaryText, so Name returns the old summaryText and the new
        // summaryText is captionText followed by it.
        summaryText = captionText + Name;
        valueC = valueG + Total;
    }

    public void Step27()
    {
        amountD = 206;
        amountF = 4404;
        Level = 3089;

        flagG = flagG ||
                flagC;

        // Subtracts the ratio that Step16 stored; before that step it subtracts zero.
        CountU = CountU -
                 ratio;

        formatText = string.Format(nameText,
                                   labelText);

        if (flagF &&
             flagB)
        {
            flagF = !flagF;
        }

        flagA = flagC ||
                flagA;

        titleText = captionText + summaryText;

        // Power is amountA, so Cost becomes amountA divided by amountC, with float division by
        // zero giving infinity or NaN.
        Cost = Power /
               amountC;

        // valueD and valueG copy valueF before it is set to 283.
        valueD = valueF;
        valueG = valueF;
        Total = 9313;
        valueA = 5885;
        valueF = 283;
    }

    public void Step28()
    {
        valueG = valueD;
        valueB = valueD;

        Cost = 3609;
        amountE = 3214;
        amountE = 7063;

        formatText = messageText;
        DisplayName = messageText;

        flagA = flagA &&
                flagE;

        CountM = CountR;
        CountK = CountR;

        flagB = flagG ||
                flagG;

        // These replace the constants written to amountE just above: amountE and amountD both end
        // equal to amountA.
        amountE = Power;
        Level = Power;

        if (flagG)
        {
            flagF = !flagG;
        }

        // Throws DivideByZeroException when CountH is 0, before the flagE toggle below.
        CountI = CountO /
                 CountH;

        // flagB was just copied from flagG, so flagE flips only when flagG and flagC are both
        // true.
        if (flagB &&
             flagC)
        {
            flagE = !flagE;
        }
    }

    public void Step29()
    {
        flagC = flagB &&
                flagD;
        flagF = flagA &&
                flagE;

        DisplayName = captionText +
                      Name;

        noteText = string.Format(titleText,
                                 labelText);

        amountA = Cost *
                  amountF;

        // Same counter pattern as Step20. With CountJ 2, CountH 5 and CountO 0, CountH becomes 6
        // and 7 and CountO becomes 6 and 13.
        for (int a = 0; a < CountJ; a++)
        {
            CountH++;
            CountO += CountH;
        }

        flagA = flagE ||
                flagC;

        // Reads amountB before the last line replaces it. Example: Cost 6, amountF 2 and amountB 3
        // give amountA 12, amountD 2 and amountB 4.
        amountD = Cost /
                  amountB;

        CountF = CountT *
                 CountC;

        amountB = amountA /
                  amountB;
    }

    public void Step30()
    {
        messageText = captionText + labelText;

        valueE = valueC +
                 valueG;

        // Writes nameText, so the Format call below uses labelText as its format string.
        DisplayName = labelText;

        formatText = labelText;

        if (flagB ||
             flagB)
        {
            flagB = !flagB;
        }

        // DisplayName is labelText here, so formatText ends as labelText, summaryText and
        // messageText joined in that order.
        formatText = DisplayName + summaryText;

        Name = string.Format(nameText,
                             summaryText);

        // Power is amountA, so amountA becomes itself divided by amountC.
        amountA = Power / amountC;
        formatText = formatText + messageText;
        flagE = flagG && flagF;
        CountX = CountK * CountQ;
    }
}
