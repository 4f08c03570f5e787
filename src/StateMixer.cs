/// <summary>
/// Holds numeric, boolean and string fields, plus thirty parameterless Step methods that each read
/// and overwrite that shared state, so what a step computes depends on which steps ran before it.
/// Several properties share a private field: ValueC and ValueR both use intD, SwitchB and SwitchC
/// both use flagB, and AmountB and AmountC both use floatA, while ValueI, AmountA and TextA map to
/// intC, floatC and textB. A write through one name is seen at once through its twin and through
/// the raw field. No step calls another, so the caller sets the order. Several steps divide by
/// fields or loop a field-given number of times, so earlier state decides whether a step throws and
/// how long it runs.
/// </summary>
class StateMixer
{
    private float floatA;
    private float floatB;
    private double doubleA;
    private float floatC;
    private string textA;
    private string textB;
    private string textC;
    private float floatD;
    private bool flagA;
    /// <summary>
    /// Divisor of ValueD in Step09, where zero throws DivideByZeroException; inside this class only
    /// Step27 assigns it.
    /// </summary>
    public int CounterA;
    private double doubleB;
    private float floatE;
    public float FactorA;
    private bool flagB;
    public float FactorB;
    /// <summary>
    /// Bounds the first loop of Step24, which the second loop of that same step then increments
    /// once per pass.
    /// </summary>
    public int CounterB;
    private int intA;
    public bool SwitchA;
    public int CounterC;
    /// <summary>
    /// Grows in the Step28 loop and is later divided by ValueS in Step23.
    /// </summary>
    public int CounterD;
    private bool flagC;
    private float floatF;
    private bool flagD;
    private float floatG;
    private int intB;
    private int intC;
    private bool flagE;
    public string MessageText;
    private int intD;
    private int intE;

    public int ValueA { get; set; }
    public int ValueB { get; set; }
    /// <summary>
    /// Shares intD with ValueR, and intD also bounds the loop at the top of Step02.
    /// </summary>
    public int ValueC { get => intD; set => intD = value; }
    public int ValueD { get; set; }
    public int ValueE { get; set; }
    public int ValueF { get; set; }
    public int ValueG { get; set; }
    public int ValueH { get; set; }
    /// <summary>
    /// SwitchB and SwitchC are the same flag, so setting one changes the other.
    /// </summary>
    public bool SwitchB { get => flagB; set => flagB = value; }
    public bool SwitchC { get => flagB; set => flagB = value; }
    public int ValueI { get => intC; set => intC = value; }
    public int ValueJ { get; set; }
    public int ValueK { get; set; }
    public int ValueL { get; set; }
    public float AmountA { get => floatC; set => floatC = value; }
    public int ValueM { get; set; }
    public int ValueN { get; set; }
    public string TextA { get => textB; set => textB = value; }
    public int ValueO { get; set; }
    public int ValueP { get; set; }
    public int ValueQ { get; set; }
    public int ValueR { get => intD; set => intD = value; }
    /// <summary>
    /// AmountB and AmountC are both floatA.
    /// </summary>
    public float AmountB { get => floatA; set => floatA = value; }
    public int ValueS { get; set; }
    public int ValueT { get; set; }
    public float AmountC { get => floatA; set => floatA = value; }
    public int ValueU { get; set; }
    public int ValueV { get; set; }
    public int ValueW { get; set; }
    public int ValueX { get; set; }

    public void Step01()
    {
        // SwitchC writes flagB, so flagB becomes flagA || flagC.
        SwitchC = flagA || flagC;
        ValueG = ValueR;
        ValueO = ValueR;
        MessageText = textB;
        textC = textB;
        doubleB = doubleA - doubleA;
        // Both operands are flagA, so after this block flagA is false whatever it was before.
        if (flagA || flagA)
        {
            flagA = !flagA;
        }
        // Float division, so a FactorA of zero gives infinity or NaN rather than an exception.
        FactorB = FactorB / FactorA;
        // Writes the field behind ValueI; the int sum wraps on overflow unless the build enables
        // overflow checking.
        intC = ValueW + ValueA;
        SwitchA = flagD || flagA;
        doubleA = doubleB;
        doubleA = doubleB;
        floatB = 1466f;
        floatF = 4642f;
        floatD = 8398f;
    }

    public void Step02()
    {
        // Runs intD times and skips the body when intD is zero or less; with intD = 3 and ValueN =
        // 0, ValueN ends at 3 and ValueS gains 6.
        for (int i = 0; i < intD; ++i)
        {
            ValueN++;
            ValueS += ValueN;
        }
        SwitchC = flagA && SwitchA;
        doubleB = doubleB - doubleA;
        if (flagA || SwitchB)
        {
            SwitchB = !SwitchB;
        }
        if (SwitchC && flagD)
        {
            flagC = !flagC;
        }
        ValueO = 36298;
        ValueE = 33072;
        ValueI = 61533;
        textA = TextA;
        TextA = TextA;
        textC = TextA;
        textA = TextA;
        ValueU = 97931;
        ValueF = 77466;
        // Sets intD, so the next Step02 call loops 5787 times unless another step changes intD
        // first.
        ValueC = 5787;
        ValueI = ValueJ + ValueU;
    }

    public void Step03()
    {
        // Gives 1 for finite non-zero doubleA and NaN for zero, infinity or NaN.
        doubleB = doubleA / doubleA;
        SwitchB = flagA && SwitchB;
        floatD = floatG * FactorA;
        if (flagA && flagB)
        {
            flagE = !flagE;
        }
        doubleA = 3352d;
        doubleA = 3808d;
        doubleA = 4385d;
        textC = textC;
        textA = textC;
        doubleA = doubleB * doubleB;
        flagA = flagD && flagB;
        // TextA is textB, so textB becomes textC followed by its old value, for example "x" and
        // "y" give "xy"; a null operand counts as empty.
        TextA = textC + textB;
        doubleB = doubleA / doubleA;
    }

    public void Step04()
    {
        // MessageText is the format and textB the only argument; a null format throws
        // ArgumentNullException, and a placeholder index above 0 throws FormatException.
        TextA = string.Format(MessageText, textB);
        flagD = flagB || flagD;
        SwitchA = flagA || flagC;
        SwitchA = flagC || SwitchB;
        CounterC = ValueH + intE;
        MessageText = string.Format(textB, textB);
        FactorB = floatF / floatF;
        // Computes floatA minus floatC through the two property names.
        floatF = AmountC - AmountA;
        TextA = textC;
        textA = textC;
        if (flagC)
        {
            SwitchC = !SwitchC;
        }
    }

    public void Step05()
    {
        doubleB = doubleB * doubleB;
        SwitchA = SwitchA && SwitchC;
        textA = string.Format(TextA, TextA);
        doubleB = doubleB / doubleB;
        // Integer division truncates toward zero, so 7 / 2 is 3 and -7 / 2 is -3; a ValueJ of zero
        // throws.
        ValueN = intC / ValueJ;
        MessageText = string.Format(TextA, TextA);
        textA = textB;
        textC = textB;
        doubleB = doubleA + doubleB;
        // The result lands in textB, because TextA is textB.
        TextA = string.Format(textA, MessageText);
        textA = textC;
        MessageText = textC;
    }

    public void Step06()
    {
        doubleB = doubleB;
        doubleB = doubleB;
        // Writes flagB.
        SwitchB = flagE || SwitchB;
        floatA = 7463f;
        floatA = 5266f;
        floatE = 8063f;
        if (flagE)
        {
            SwitchB = !flagB;
        }
        if (SwitchA && SwitchB)
        {
            flagC = !flagC;
        }
        floatG = floatG;
        floatA = floatG;
        doubleB = doubleB + doubleA;
        FactorB = floatD / AmountB;
        ValueP = ValueP * ValueF;
        ValueQ = ValueW * ValueF;
    }

    public void Step07()
    {
        FactorB = floatG - FactorA;
        // Copies floatA into floatG.
        floatG = AmountC;
        floatB = AmountC;
        ValueG = ValueK * ValueS;
        floatD = 7912f;
        AmountB = 9359f;
        floatC = 918f;
        doubleB = doubleA;
        doubleA = doubleA;
        ValueL = 21607;
        ValueQ = 84467;
        ValueH = 30256;
        ValueE = ValueA * ValueA;
        // intD doubled.
        intA = ValueC + ValueC;
        textA = textA + MessageText;
        doubleA = doubleA * doubleB;
    }

    public void Step08()
    {
        flagD = flagB || flagC;
        // Appends the old textB to textA and stores the result back in textB.
        textB = textA + TextA;
        if (SwitchA && SwitchC)
        {
            flagE = !flagE;
        }
        floatC = floatD * AmountB;
        intB = ValueL + ValueN;
        CounterC = ValueL;
        ValueP = ValueL;
        // Sets floatA to floatB times its own current value.
        AmountC = floatB * AmountB;
        floatB = floatF - floatG;
        floatC = floatF;
        AmountB = floatF;
        TextA = textC;
        textA = textC;
    }

    public void Step09()
    {
        // Sets flagB to SwitchA, because both operands are SwitchA.
        SwitchB = SwitchA || SwitchA;
        doubleA = doubleB * doubleB;
        if (flagC || SwitchC)
        {
            SwitchC = !SwitchC;
        }
        doubleB = 7055d;
        doubleB = 1750d;
        doubleB = 2963d;
        ValueB = intB + ValueG;
        doubleA = doubleB + doubleA;
        // Throws DivideByZeroException when CounterA is zero, for example before Step27 has given
        // it a non-zero value.
        ValueK = ValueD / CounterA;
        if (flagE || SwitchA)
        {
            SwitchA = !SwitchA;
        }
        MessageText = MessageText + TextA;
        doubleA = doubleA + doubleA;
    }

    public void Step10()
    {
        textC = MessageText + TextA;
        doubleA = doubleB - doubleA;
        textC = textA;
        textC = textA;
        if (flagE)
        {
            flagC = !flagA;
        }
        // AmountA is floatC, so a zero floatC gives infinity or NaN.
        floatF = floatD / AmountA;
        floatD = FactorB + floatE;
        floatA = floatE / AmountA;
        if (flagE)
        {
            SwitchC = !flagA;
        }
        doubleB = doubleA - doubleA;
        textC = textC + textB;
    }

    public void Step11()
    {
        doubleA = doubleA;
        doubleA = doubleA;
        floatB = FactorB / AmountB;
        floatA = floatD;
        AmountA = floatD;
        AmountB = 9397f;
        floatA = 6636f;
        floatC = 2507f;
        doubleA = doubleA + doubleB;
        textB = textC;
        TextA = textC;
        doubleB = doubleA - doubleB;
        flagD = flagA || SwitchC;
        doubleA = doubleA * doubleA;
        // intD times intA, with int overflow wrapping as in the other products.
        ValueA = ValueC * intA;
    }

    public void Step12()
    {
        MessageText = MessageText + textB;
        ValueQ = 36603;
        intC = 85309;
        ValueT = 80704;
        AmountB = floatC / floatG;
        doubleB = doubleA / doubleB;
        if (flagE && flagD)
        {
            flagB = !flagB;
        }
        ValueQ = 97144;
        ValueB = 64557;
        ValueG = 32291;
        floatA = 6339f;
        floatE = 4008f;
        FactorA = 1620f;
        // ValueB was just set to 64557, so this cannot divide by zero; a ValueF of 77466 gives 1,
        // and any ValueF from 0 to 64556 gives 0.
        ValueF = ValueF / ValueB;
        doubleB = 1797d;
        doubleB = 1157d;
        doubleB = 9773d;
        flagD = SwitchC && flagB;
    }

    public void Step13()
    {
        // The first toggle can clear flagC, and then the second test fails.
        if (flagC && SwitchB)
        {
            flagC = !flagC;
        }
        if (flagC && SwitchC)
        {
            flagB = !flagB;
        }
        doubleA = 9378d;
        doubleA = 7299d;
        doubleB = 6085d;
        FactorA = AmountC / FactorB;
        textA = MessageText;
        TextA = MessageText;
        doubleA = doubleA + doubleA;
        // textA holds the old MessageText, so the text is doubled, as "ab" becomes "abab".
        MessageText = textA + textA;
        floatG = floatD - floatF;
        textA = string.Format(MessageText, textA);
        doubleB = doubleB * doubleA;
    }

    public void Step14()
    {
        MessageText = string.Format(textC, TextA);
        TextA = string.Format(textC, textA);
        doubleA = doubleB;
        doubleA = doubleB;
        floatG = FactorB * AmountA;
        flagB = SwitchA && flagC;
        // SwitchC reads flagB itself, so flagB stays true only if flagC and the old flagB were
        // both true.
        flagB = flagC && SwitchC;
        doubleB = doubleA / doubleA;
        TextA = MessageText;
        textA = MessageText;
        floatC = 2998f;
        AmountC = 5682f;
        AmountA = 635f;
        // AmountA is floatC, so floatC is set to 635 and then to floatB.
        AmountA = floatB;
        floatD = floatB;
    }

    public void Step15()
    {
        floatC = 1642f;
        floatG = 376f;
        floatC = 8581f;
        FactorA = floatF / floatG;
        floatD = floatE - floatF;
        if (flagE)
        {
            flagC = !flagB;
        }
        // floatD was just set to floatE minus floatF, so this gives floatE up to float rounding
        // for finite values.
        AmountC = floatD + floatF;
        floatA = 6198f;
        AmountB = 6671f;
        floatF = 9010f;
        ValueF = ValueX * CounterC;
        // SwitchC is flagB.
        flagA = SwitchC && SwitchA;
        doubleB = doubleA;
        doubleB = doubleA;
        floatB = 8101f;
        floatD = 2788f;
        AmountA = 4202f;
    }

    public void Step16()
    {
        ValueW = 10663;
        ValueI = 79697;
        ValueT = 51087;
        ValueP = 65287;
        ValueK = 57547;
        intE = 45887;
        // TextA is textB, so textB is doubled.
        TextA = textB + textB;
        MessageText = TextA;
        MessageText = TextA;
        textA = MessageText;
        MessageText = MessageText;
        floatE = FactorB;
        floatE = FactorB;
        doubleA = doubleA + doubleB;
        MessageText = textB;
        textA = textB;
        floatB = floatB * floatA;
        floatE = 7323f;
        floatF = 8963f;
        AmountA = 4984f;
    }

    public void Step17()
    {
        doubleA = doubleA * doubleB;
        doubleA = doubleB;
        doubleA = doubleB;
        // textB gains MessageText on its end, and MessageText then copies the result.
        TextA = textB + MessageText;
        MessageText = TextA;
        textB = TextA;
        floatA = FactorB * floatA;
        floatC = 1723f;
        AmountC = 2745f;
        FactorA = 7621f;
        // Runs ValueE times; with ValueE = 2 and ValueU = 0, ValueU ends at 2 and intD, through
        // ValueR, gains 3.
        for (int i = 0; i < ValueE; ++i)
        {
            ValueU++;
            ValueR += ValueU;
        }
        flagC = flagB || flagD;
        ValueC = ValueA + ValueP;
        ValueG = 87174;
        // The next Step17 loop will run 66752 times unless another step changes ValueE first.
        ValueE = 66752;
        ValueS = 64417;
    }

    public void Step18()
    {
        textC = TextA + textC;
        doubleB = doubleB;
        doubleA = doubleB;
        intB = ValueF;
        intB = ValueF;
        flagE = flagA || SwitchA;
        textB = textA;
        textB = textA;
        if (flagC || flagA)
        {
            flagA = !flagA;
        }
        // Writes flagB.
        SwitchC = flagC || flagA;
        ValueH = 35477;
        ValueA = 12104;
        ValueV = 9217;
        FactorA = 6536f;
        floatA = 738f;
        floatG = 816f;
        intE = ValueP - CounterC;
    }

    public void Step19()
    {
        SwitchA = flagD && flagE;
        floatF = floatG * floatD;
        textB = textA;
        TextA = textA;
        floatC = floatC / AmountB;
        FactorB = floatA;
        floatF = floatA;
        // SwitchB and SwitchC are both flagB, so when this branch runs flagA is always set to
        // false.
        if (SwitchB)
        {
            flagA = !SwitchC;
        }
        doubleA = doubleA + doubleB;
        FactorB = floatF / FactorA;
        floatA = 5717f;
        AmountB = 5427f;
        floatE = 6717f;
        FactorB = floatB + floatF;
    }

    public void Step20()
    {
        // When flagB is true, SwitchA is always cleared.
        if (SwitchB)
        {
            SwitchA = !SwitchB;
        }
        TextA = string.Format(TextA, textA);
        // floatA becomes FactorA minus its current value.
        AmountB = FactorA - AmountB;
        doubleA = doubleB;
        doubleA = doubleB;
        intE = ValueU + ValueJ;
        doubleA = doubleB * doubleA;
        doubleA = doubleB + doubleB;
        SwitchA = SwitchA || flagC;
        flagC = flagB && flagE;
        AmountB = FactorB / floatE;
    }

    public void Step21()
    {
        // Because SwitchC is flagB, this amounts to flagB = flagB || flagD.
        SwitchC = flagB || flagD;
        flagA = flagD && SwitchB;
        // A ValueM of zero throws DivideByZeroException.
        ValueU = ValueU / ValueM;
        doubleB = doubleA;
        doubleB = doubleA;
        doubleB = doubleB + doubleB;
        doubleA = doubleA;
        doubleA = doubleA;
        doubleA = doubleA * doubleB;
        intE = ValueK + intC;
        // ValueR writes intD, so the Step02 loop bound becomes intC.
        ValueR = intC;
        ValueK = intC;
        if (flagB)
        {
            flagD = !flagA;
        }
    }

    public void Step22()
    {
        intD = 70450;
        ValueL = 99692;
        // intD ends at 30579, the value ValueC and ValueR report afterwards.
        intD = 30579;
        floatB = floatD / floatG;
        textB = textC + TextA;
        floatA = FactorB / floatC;
        floatF = floatB - AmountB;
        AmountA = floatE * floatF;
        doubleB = doubleA / doubleA;
        ValueU = CounterB;
        ValueA = CounterB;
        doubleA = doubleB;
        doubleA = doubleB;
        doubleA = 4032d;
        doubleB = 435d;
        doubleA = 435d;
    }

    public void Step23()
    {
        flagC = flagD && SwitchB;
        textA = string.Format(TextA, textA);
        // Throws when ValueS is zero.
        ValueI = CounterD / ValueS;
        flagD = flagD || flagC;
        doubleB = doubleA * doubleB;
        doubleB = doubleA - doubleA;
        floatC = floatB + AmountC;
        doubleA = doubleB * doubleB;
        ValueL = intA * ValueI;
        ValueN = ValueF + ValueS;
    }

    public void Step24()
    {
        doubleB = doubleB;
        doubleB = doubleB;
        // With CounterB = 2 and ValueO = 3, the first loop makes 2 passes, and the second raises
        // CounterB to 5 and adds 3 + 4 + 5 = 12 to ValueG.
        for (int i = 0; i < CounterB; ++i)
        {
            intC++;
            ValueU += intC;
        }
        floatF = floatG / AmountB;
        FactorB = floatB + AmountC;
        for (int j = 0; j < ValueO; ++j)
        {
            CounterB++;
            ValueG += CounterB;
        }
        textC = TextA;
        MessageText = TextA;
        textA = textC + MessageText;
        doubleA = doubleB / doubleB;
        MessageText = string.Format(textB, textB);
        ValueV = intD - ValueN;
    }

    public void Step25()
    {
        floatF = floatG;
        floatB = floatG;
        if (flagC && flagA)
        {
            flagC = !flagC;
        }
        flagE = flagB && SwitchA;
        intC = ValueD - ValueJ;
        // floatA times floatD, stored back into floatA.
        AmountB = AmountC * floatD;
        flagB = flagA || SwitchA;
        if (flagC || flagD)
        {
            flagD = !flagD;
        }
        // Runs ValueP times and raises ValueD, which sets the loop count of Step26.
        for (int i = 0; i < ValueP; ++i)
        {
            ValueB++;
            ValueD += ValueB;
        }
        TextA = MessageText;
        textC = MessageText;
        ValueL = intE * ValueI;
    }

    public void Step26()
    {
        ValueM = ValueW + ValueM;
        AmountB = AmountA - floatB;
        doubleB = doubleA * doubleB;
        // Runs ValueD times, so a large ValueD from Step25 makes this loop long.
        for (int i = 0; i < ValueD; ++i)
        {
            ValueT++;
            ValueG += ValueT;
        }
        ValueH = 48343;
        ValueU = 45856;
        ValueL = 49805;
        doubleB = doubleB - doubleA;
        textB = TextA + textB;
        intB = ValueP - ValueM;
        textC = string.Format(textA, TextA);
        doubleB = doubleA / doubleB;
    }

    public void Step27()
    {
        doubleB = 5413d;
        doubleB = 9007d;
        doubleB = 7192d;
        doubleA = doubleB / doubleB;
        FactorB = 7351f;
        FactorA = 654f;
        floatD = 8223f;
        doubleA = doubleA + doubleA;
        textC = textA + textA;
        if (flagA || flagD)
        {
            flagD = !flagD;
        }
        flagA = flagA || SwitchC;
        // Supplies the divisor that Step09 uses; a ValueN of zero throws here instead.
        CounterA = ValueS / ValueN;
        floatA = AmountB;
        AmountC = AmountB;
        textC = textC;
        TextA = textC;
    }

    public void Step28()
    {
        AmountA = floatB * floatA;
        doubleB = 2334d;
        doubleA = 960d;
        doubleB = 2985d;
        // 2985 + 960, so doubleB becomes 3945.
        doubleB = doubleB + doubleA;
        // Raises intC, which is also ValueI, once per pass, for ValueG passes.
        for (int i = 0; i < ValueG; ++i)
        {
            intC++;
            CounterD += intC;
        }
        AmountA = floatC + floatA;
        textB = textC;
        textA = textC;
        textB = string.Format(MessageText, textC);
        // When flagE is true, flagB becomes !flagD before the next test reads it.
        if (flagE)
        {
            flagB = !flagD;
        }
        if (flagB && SwitchC)
        {
            flagB = !flagB;
        }
        textB = MessageText;
        textC = MessageText;
    }

    public void Step29()
    {
        if (flagD)
        {
            SwitchC = !flagC;
        }
        AmountB = FactorB * floatC;
        if (flagD || flagB)
        {
            flagB = !flagB;
        }
        AmountC = AmountB * floatB;
        textA = TextA + TextA;
        textC = string.Format(textB, textA);
        FactorB = 4606f;
        floatD = 7194f;
        FactorA = 724f;
        doubleA = doubleA / doubleA;
        // floatC becomes floatB minus floatA.
        AmountA = floatB - AmountB;
        MessageText = string.Format(textB, MessageText);
    }

    public void Step30()
    {
        floatD = floatB / FactorB;
        CounterB = intA - ValueE;
        textA = textB;
        TextA = textB;
        textC = MessageText;
        textA = MessageText;
        textC = textC;
        // After these copies, textA and textC both hold MessageText, and textB holds the old
        // textB.
        textA = textC;
        // Both operands are flagA, so flagA is false after this block.
        if (flagA || flagA)
        {
            flagA = !flagA;
        }
        ValueP = intE;
        ValueI = intE;
        doubleB = doubleA - doubleB;
        ValueH = CounterD - ValueB;
        flagB = SwitchA && flagA;
    }
}
