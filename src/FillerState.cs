/// <summary>
/// Holds a set of int, float, double, bool and string values and mutates them through thirty
/// parameterless Step methods, each of which reads and overwrites shared fields in a fixed
/// sequence. Several properties are views onto the same backing fields: Name, Title and Caption all
/// read and write the public Text field, and DoubleValue, IsActive, Scale, Offset, Ratio and Steps
/// wrap doubleB, flagD, floatB, floatF, floatC and counterE. A write through one name therefore
/// changes the others. The Step methods do not call each other, so results depend on the order
/// callers invoke them in. Integer divisions throw DivideByZeroException on a zero divisor, and
/// string.Format calls use field contents as format strings.
/// </summary>
internal class FillerState {

    private int counterA;

    private bool flagA;

    public float Weight;

    /// <summary>
    /// Backing field of Scale, so any write to Scale lands here.
    /// </summary>
    private float floatB;

    private bool flagB;

    private bool flagC;

    private string textA;

    /// <summary>
    /// Accumulated by the loops in Step03 and Step23, reassigned in Step19 and Step25, and used as
    /// a dividend in Step09 and Step11.
    /// </summary>
    public int Total;

    private double doubleA;

    /// <summary>
    /// Backing field of DoubleValue; expressions mixing the two names operate on one value.
    /// </summary>
    private double doubleB;

    private double doubleC;

    /// <summary>
    /// Backing field of Ratio.
    /// </summary>
    private float floatC;

    /// <summary>
    /// Divides CountU in Step19, which throws DivideByZeroException when it is zero, and multiplies
    /// counterA in Step03.
    /// </summary>
    public int Divisor;

    private float floatD;

    private int counterB;

    /// <summary>
    /// Backing field of IsActive.
    /// </summary>
    private bool flagD;

    private int counterC;

    /// <summary>
    /// Shared store behind Name, Title and Caption; assigning any of the four replaces this same
    /// string.
    /// </summary>
    public string Text;

    private string textB;

    private bool flagE;

    public bool Enabled;

    private int counterD;

    private float floatE;

    private bool flagF;

    /// <summary>
    /// Backing field of Steps, which bounds both loops in Step23.
    /// </summary>
    private int counterE;

    private string textC;

    public string Label;

    /// <summary>
    /// Backing field of Offset.
    /// </summary>
    private float floatF;

    private double doubleD;

    private float floatG;

    public double DoubleValue {
        get {
            return this.doubleB;
        }
        set {
            this.doubleB = value;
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

    public bool IsActive {
        get {
            return this.flagD;
        }
        set {
            this.flagD = value;
        }
    }

    public int CountD {
        get;
        set;
    }

    public float Scale {
        get {
            return this.floatB;
        }
        set {
            this.floatB = value;
        }
    }

    public int CountE {
        get;
        set;
    }

    public string Name {
        get {
            return this.Text;
        }
        set {
            this.Text = value;
        }
    }

    public int CountF {
        get;
        set;
    }

    public string Title {
        get {
            return this.Text;
        }
        set {
            this.Text = value;
        }
    }

    public int CountG {
        get;
        set;
    }

    public int CountH {
        get;
        set;
    }

    public int CountI {
        get;
        set;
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

    public int Steps {
        get {
            return this.counterE;
        }
        set {
            this.counterE = value;
        }
    }

    public float Offset {
        get {
            return this.floatF;
        }
        set {
            this.floatF = value;
        }
    }

    public int CountM {
        get;
        set;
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

    public string Caption {
        get {
            return this.Text;
        }
        set {
            this.Text = value;
        }
    }

    public float Ratio {
        get {
            return this.floatC;
        }
        set {
            this.floatC = value;
        }
    }

    public int CountS {
        get;
        set;
    }

    public int CountT {
        get;
        set;
    }

    public int CountU {
        get;
        set;
    }

    public void Step01() {
        // Text is the format string with textC as its only argument, so a placeholder above {0}
        // throws FormatException and a null Text throws ArgumentNullException.
        this.Text = string.Format(this.Text, this.textC);
        // Caption reads and writes Text, so Text is appended to itself: "ab" becomes "abab".
        this.Caption = this.Text + this.Caption;
        this.Enabled = this.IsActive && this.IsActive;
        // Double division does not throw; a zero doubleD gives infinity or NaN.
        this.doubleD = this.DoubleValue / this.doubleD;
        this.textB = this.textC + this.Label;
        // DoubleValue is doubleB, so this subtracts the quotient just stored: doubleB 6 and
        // doubleD 2 give doubleD 3, then doubleB 3.
        this.DoubleValue = this.doubleB - this.doubleD;
        this.floatC = this.Weight + this.Scale;
        this.floatE = this.floatE - this.Scale;
        // Caption and Title both map to Text, so Text is unchanged here and textA receives it
        // next.
        this.Caption = this.Title;
        this.textA = this.Title;
        this.textB = this.Label;
        this.Label = this.Label;
    }

    public void Step02() {
        this.Label = string.Format(this.textC, this.Title);
        // Fires whenever flagE is true, so flagE always ends false.
        if (this.flagE || this.flagE) {
            this.flagE = !this.flagE;
        }
        this.floatC = 3663f;
        this.Offset = 1793f;
        this.floatD = 6756f;
        // Integer division truncates, e.g. counterB 7 and CountG 2 give 3; a zero CountG throws.
        this.CountB = this.counterB / this.CountG;
        this.Text = string.Format(this.Label, this.Text);
        // IsActive is flagD, so this clears flagD whenever it is set.
        if (this.flagD || this.IsActive) {
            this.IsActive = !this.IsActive;
        }
        // Caption writes Text, replacing the formatted string from the line above with Label.
        this.Caption = this.Label;
        this.textA = this.Label;
        // Reads doubleB before the next line sets it to 4511.
        this.doubleD = this.doubleB / this.doubleA;
        this.DoubleValue = 4511;
        this.doubleC = 2489;
        this.doubleA = 1838;
        this.floatG = this.floatD;
        this.Weight = this.floatD;
    }

    public void Step03() {
        this.textB = this.Label + this.Text;
        this.textA = string.Format(this.Text, this.Title);
        // Scale and Offset both take floatG, so floatB and floatF end equal.
        this.Scale = this.floatG;
        this.Offset = this.floatG;
        this.doubleD = this.doubleA / this.DoubleValue;
        // Title writes Text, so Text is reformatted with itself as the format and textB as the
        // argument.
        this.Title = string.Format(this.Text, this.textB);
        this.CountN = this.Divisor * this.counterA;
        // Gives 1 for any nonzero CountH and throws when CountH is zero.
        this.CountA = this.CountH / this.CountH;
        this.doubleB = this.DoubleValue / this.doubleA;
        // counterD steps once per pass and Total adds each new value: counterD 0 and CountI 3 add
        // 1+2+3 = 6 to Total.
        for (int i = 0; i < this.CountI; i++) {
            this.counterD++;
            this.Total += this.counterD;
        }
        // Offset here is floatG from above, so Ratio is scaled by floatG.
        this.floatC = this.Offset * this.floatC;
    }

    public void Step04() {
        // Of these constants only doubleC 6210 survives; doubleB is replaced on the squaring line
        // below.
        this.doubleC = 9389;
        this.doubleC = 8965;
        this.doubleB = 4329;
        this.doubleB = 4153;
        this.doubleC = 6824;
        this.doubleC = 6210;
        this.Caption = this.textA + this.Label;
        // Truncating division; a zero CountH throws.
        this.counterC = this.CountI / this.CountH;
        this.doubleB = this.doubleD * this.doubleD;
        // Trace with doubleD 3: doubleB 9, doubleD 12, doubleA 9 - 6210, doubleB 21, and finally
        // doubleD 21 * 12 = 252.
        this.doubleD = this.doubleD + this.DoubleValue;
        this.doubleA = this.DoubleValue - this.doubleC;
        this.doubleB = this.doubleD + this.DoubleValue;
        this.Text = this.Text + this.Label;
        this.doubleD = this.doubleB * this.doubleD;
    }

    public void Step05() {
        this.doubleA = this.doubleD + this.doubleB;
        this.Enabled = this.flagB && this.Enabled;
        // DoubleValue is doubleB, so doubleB is doubled from its current value.
        this.doubleB = this.DoubleValue + this.DoubleValue;
        this.flagF = this.flagB && this.flagE;
        this.Scale = 1580f;
        this.Scale = 7664f;
        this.floatG = 9137f;
        // Sets flagB to true when only flagC is set, and clears it whenever flagB was set.
        if (this.flagC || this.flagB) {
            this.flagB = !this.flagB;
        }
        // Triangular accumulation: CountK climbs once per pass for CountS passes while CountQ sums
        // each new CountK.
        for (int i = 0; i < this.CountS; i++) {
            this.CountK++;
            this.CountQ += this.CountK;
        }
        for (int j = 0; j < this.CountO; j++) {
            this.CountE++;
            this.counterA += this.CountE;
        }
        // A zero CountB throws.
        this.CountL = this.CountA / this.CountB;
        this.floatF = this.Weight + this.floatD;
    }

    public void Step06() {
        // With doubleB now equal to doubleC, the DoubleValue line below computes doubleB -
        // doubleB, which is 0 for finite values and NaN otherwise.
        this.doubleB = this.doubleC;
        this.doubleD = this.doubleC;
        this.floatF = this.floatE * this.floatB;
        this.flagC = this.Enabled && this.flagF;
        this.Name = string.Format(this.textC, this.textB);
        this.DoubleValue = this.doubleB - this.DoubleValue;
        // A zero CountS throws.
        this.Divisor = this.CountT / this.CountS;
        if (this.flagE) {
            this.flagC = !this.flagC;
        }
        // Name is Text, so Text serves as both format and argument.
        this.textA = string.Format(this.Name, this.Name);
        this.floatC = this.floatE - this.floatF;
        this.flagA = this.flagC || this.flagB;
    }

    public void Step07() {
        this.doubleD = this.doubleD * this.doubleD;
        // Divides doubleA by doubleB and stores the result in doubleB.
        this.DoubleValue = this.doubleA / this.DoubleValue;
        this.flagF = this.IsActive || this.IsActive;
        this.Offset = this.Offset - this.floatG;
        // Name and Caption both write Text and are superseded when Text takes textB two lines
        // down; Name and Label reads after that see textB.
        this.Name = this.Label;
        this.Caption = this.Label;
        this.textC = this.textB;
        this.Text = this.textB;
        this.Ratio = this.floatD + this.floatG;
        this.Enabled = this.flagC && this.IsActive;
        this.textA = this.Name + this.Label;
        // textC was just set to textB, so both format and argument are textB.
        this.Label = string.Format(this.textC, this.Name);
    }

    public void Step08() {
        // Float division by Scale (floatB); zero gives infinity or NaN.
        this.Ratio = this.floatG / this.floatB;
        // Integer product, which wraps in an unchecked context when it exceeds int range.
        this.CountG = this.counterE * this.counterC;
        this.Title = this.textC;
        this.Name = this.textC;
        this.doubleD = 511;
        this.doubleC = 7892;
        this.doubleD = 5326;
        // DoubleValue is doubleB, so this is doubleB / doubleB: 1 for finite nonzero values, NaN
        // for zero.
        this.doubleD = this.doubleB / this.DoubleValue;
        this.floatF = this.floatF + this.floatE;
        // Ends with doubleA, doubleB and DoubleValue at 7892 and doubleC at 7892 * 7892 =
        // 62,283,664.
        this.doubleB = this.doubleC;
        this.DoubleValue = this.doubleC;
        this.doubleB = this.doubleB;
        this.doubleB = this.doubleB;
        this.doubleC = this.doubleB * this.doubleC;
        this.doubleA = this.doubleB;
        this.DoubleValue = this.doubleB;
    }

    public void Step09() {
        // textA is both the format and its only argument.
        this.Label = string.Format(this.textA, this.textA);
        this.doubleC = 75;
        this.doubleC = 1399;
        this.doubleA = 8222;
        // Title is Text, so the text-field format is applied to the Label built just above.
        this.Label = string.Format(this.Title, this.Label);
        if (this.flagF && this.Enabled) {
            this.flagE = !this.flagE;
        }
        // A zero CountA throws.
        this.CountP = this.Total / this.CountA;
        this.textB = this.textA + this.Caption;
        this.textB = string.Format(this.textA, this.textB);
        this.Name = string.Format(this.Caption, this.textA);
        // Divides floatC by floatB; a zero Scale gives infinity or NaN.
        this.Ratio = this.Ratio / this.Scale;
        this.flagA = this.flagB || this.Enabled;
    }

    public void Step10() {
        // This product is replaced when doubleB is reassigned further down.
        this.doubleB = this.DoubleValue * this.doubleC;
        this.counterA = 5234;
        this.CountB = 40067;
        this.CountK = 99866;
        // Sets flagD when only flagC is set, clears it whenever flagD was set.
        if (this.flagC || this.flagD) {
            this.flagD = !this.flagD;
        }
        this.Offset = this.floatG + this.Offset;
        this.Scale = this.Scale * this.floatE;
        this.doubleB = this.doubleA - this.doubleC;
        this.Text = this.textB;
        this.Label = this.textB;
        // Keeps flagD only while flagC is also set.
        this.flagD = this.flagD && this.flagC;
        if (this.flagA || this.flagF) {
            this.flagF = !this.flagF;
        }
        // Reads flagD as updated above.
        if (this.flagA) {
            this.flagC = !this.IsActive;
        }
    }

    public void Step11() {
        this.flagB = this.Enabled || this.Enabled;
        this.floatG = this.Ratio - this.floatD;
        if (this.flagC) {
            this.flagF = !this.flagD;
        }
        // Toggles flagD through IsActive when flagC is set.
        if (this.flagC && this.flagC) {
            this.IsActive = !this.IsActive;
        }
        // Both doubleB and doubleC copy doubleA, so with doubleA 3 the next lines give 1, then 9
        // (old doubleA squared).
        this.doubleB = this.doubleA;
        this.doubleC = this.doubleA;
        this.textB = this.textA;
        this.textA = this.textA;
        this.doubleA = this.DoubleValue / this.doubleC;
        // A zero CountU throws.
        this.CountT = this.Total / this.CountU;
        this.doubleA = this.DoubleValue * this.doubleC;
        this.floatC = this.floatG + this.floatG;
    }

    public void Step12() {
        // Float division; a zero floatG gives infinity or NaN.
        this.floatG = this.floatB / this.floatG;
        this.doubleA = this.DoubleValue / this.doubleA;
        // Title and Name both map to Text, so Text stays as it is.
        this.textA = this.Name;
        this.Title = this.Name;
        // The bound is CountM as the loop starts; the body goes on raising CountM.
        for (int i = 0, count = this.CountM; i < count; i++) {
            // With CountM 3 and CountR 0, CountM goes 4, 5, 6 and CountR gains 15.
            this.CountM++;
            this.CountR += this.CountM;
        }
        this.doubleA = this.doubleA + this.doubleD;
        this.Weight = this.Weight;
        this.Ratio = this.Weight;
        // DoubleValue writes doubleB too, so doubleB ends 8856.
        this.doubleB = 8247;
        this.DoubleValue = 6864;
        this.doubleB = 8856;
        // Caption is Text, so Label becomes Text repeated twice.
        this.Label = this.Caption + this.Caption;
        this.textB = this.textB + this.Label;
        this.floatF = this.floatE / this.Scale;
    }

    public void Step13() {
        // Scale is reassigned twice more and ends 2051; Offset likewise ends 158.
        this.Scale = this.Weight * this.Offset;
        this.Scale = 7065f;
        this.Ratio = 2924f;
        this.Offset = 3021f;
        if (this.flagB) {
            this.flagD = !this.flagE;
        }
        this.CountT = this.CountQ * this.CountR;
        this.Offset = 158f;
        this.floatG = 4339f;
        this.Weight = 180f;
        this.Label = this.textB + this.textC;
        // Clears Enabled whenever it was set, and sets it only when it was clear and flagC is set;
        // the check at the end reads the new value.
        if (this.flagC || this.Enabled) {
            this.Enabled = !this.Enabled;
        }
        this.doubleA = this.doubleD * this.DoubleValue;
        this.floatE = 2708f;
        this.floatC = 5958f;
        this.Scale = 2051f;
        if (this.Enabled) {
            this.flagC = !this.IsActive;
        }
    }

    public void Step14() {
        // All Name writes land on Text, leaving Text equal to textA, while textB ends as textA
        // followed by textC.
        this.textB = this.Name;
        this.Name = this.Name;
        this.textB = this.textA;
        this.Name = this.textA;
        this.CountQ = 18201;
        // These values become the loop bound and starting counter for the loop in Step03.
        this.CountI = 98331;
        this.counterD = 78321;
        this.Weight = 8268f;
        this.Scale = 7381f;
        this.floatE = 6276f;
        this.textB = this.Name + this.textC;
        this.doubleA = 6986;
        this.doubleA = 1648;
        // DoubleValue and doubleB are the same field, so the later 1075 is what remains.
        this.DoubleValue = 1636;
        // Fires whenever flagC is true, so flagC always ends false.
        if (this.flagC || this.flagC) {
            this.flagC = !this.flagC;
        }
        this.CountM = this.CountC;
        this.CountN = this.CountC;
        this.doubleC = 5342;
        this.doubleD = 2003;
        this.doubleB = 1075;
        if (this.IsActive && this.IsActive) {
            this.flagB = !this.flagB;
        }
    }

    public void Step15() {
        if (this.flagC && this.flagB) {
            this.IsActive = !this.IsActive;
        }
        // Title, Caption and Name all map to Text; Text ends equal to Label after the two Name
        // writes below.
        this.Title = this.Name;
        this.Caption = this.Name;
        this.doubleA = this.DoubleValue + this.doubleA;
        // DoubleValue is doubleB, so doubleB is squared.
        this.DoubleValue = this.doubleB * this.doubleB;
        this.Offset = 349f;
        this.floatF = 7596f;
        this.floatC = 1799f;
        this.doubleB = this.doubleA + this.doubleC;
        this.Name = this.Label;
        this.Name = this.Label;
        // Scale is floatB, so this adds Weight to floatB.
        this.floatB = this.Scale + this.Weight;
        this.Ratio = this.floatG - this.Scale;
        // Title and Name are both Text, so Text, now Label, formats itself.
        this.textC = string.Format(this.Title, this.Name);
    }

    public void Step16() {
        for (int i = 0; i < this.CountF; i++) {
            this.CountM++;
            this.counterD += this.CountM;
        }
        this.floatC = 450f;
        this.floatB = 6303f;
        this.Scale = 8774f;
        this.flagE = this.flagA && this.Enabled;
        // A zero CountP throws.
        this.CountG = this.CountE / this.CountP;
        this.floatE = this.Ratio - this.floatF;
        // Caption and the following Name write both rewrite Text; the second formats the first
        // result with itself.
        this.Caption = string.Format(this.Caption, this.textB);
        this.Name = string.Format(this.Title, this.Text);
        // Scale is floatB, so this doubles it: 8774 becomes 17548, and the earlier 6303 is lost.
        this.Scale = this.Scale + this.floatB;
        this.DoubleValue = this.doubleC * this.doubleB;
        if (this.IsActive && this.flagD) {
            this.flagA = !this.flagA;
        }
    }

    public void Step17() {
        // Offset is floatF, so floatF gains Scale.
        this.Offset = this.Scale + this.floatF;
        this.doubleA = this.DoubleValue * this.doubleC;
        // Both copy Steps, the loop bound used in Step23.
        this.CountO = this.counterE;
        this.counterB = this.counterE;
        this.DoubleValue = 2457;
        this.doubleC = 522;
        this.doubleD = 1672;
        this.Weight = this.floatF + this.floatG;
        this.doubleD = this.doubleA - this.doubleC;
        this.textB = string.Format(this.textC, this.textC);
        this.Name = this.textC + this.Label;
        this.flagA = this.IsActive && this.flagC;
        // doubleD is recomputed from doubleA and 2457, replacing the value two lines up.
        this.doubleD = this.doubleA * this.DoubleValue;
    }

    public void Step18() {
        // Net effect of this sequence: Weight and Offset keep their starting values, Ratio and
        // floatB take the old Weight, and floatG takes the old Offset.
        this.floatG = this.Weight;
        this.floatB = this.Weight;
        // DoubleValue is doubleB, so this is 1 for finite nonzero doubleB and NaN for zero.
        this.doubleD = this.doubleB / this.DoubleValue;
        this.Name = this.Label;
        this.Name = this.Label;
        this.Offset = this.Offset;
        this.floatG = this.Offset;
        this.Offset = 6935f;
        this.Weight = 4337f;
        this.floatC = 2599f;
        if (this.flagC) {
            this.flagB = !this.flagD;
        }
        this.doubleB = this.doubleD + this.doubleA;
        this.Ratio = this.floatG;
        this.Offset = this.floatG;
        this.Ratio = this.floatB;
        this.Weight = this.floatB;
        this.CountK = this.CountS + this.CountE;
    }

    public void Step19() {
        // Runs CountB times, raising CountM and summing it into CountP.
        for (int i = 0; i < this.CountB; i++) {
            this.CountM++;
            this.CountP += this.CountM;
        }
        if (this.flagA) {
            this.flagE = !this.flagF;
        }
        // Clears flagF whenever it is set; flagF is rewritten again at the end of this method.
        if (this.flagF && this.flagF) {
            this.flagF = !this.flagF;
        }
        this.doubleC = this.doubleD;
        this.doubleB = this.doubleD;
        if (this.flagE || this.flagA) {
            this.flagA = !this.flagA;
        }
        this.floatF = 97f;
        this.Ratio = 6787f;
        this.Weight = 5012f;
        this.doubleA = this.doubleB * this.doubleC;
        this.flagF = this.flagA || this.flagF;
        this.flagF = this.Enabled || this.flagD;
        // A zero Divisor throws.
        this.Total = this.CountU / this.Divisor;
    }

    public void Step20() {
        this.Ratio = 4184f;
        this.Ratio = 4548f;
        this.Ratio = 8032f;
        this.textB = string.Format(this.Caption, this.Caption);
        this.floatE = this.floatE / this.Ratio;
        // Gives 1 for finite nonzero floatG and NaN for zero or infinity.
        this.Weight = this.floatG / this.floatG;
        if (this.IsActive && this.flagE) {
            this.flagC = !this.flagC;
        }
        // Caption writes Text, so Text is reformatted with textC as argument.
        this.Caption = string.Format(this.Text, this.textC);
        this.doubleA = 2098;
        this.doubleA = 5639;
        this.doubleA = 6547;
        this.flagB = this.Enabled && this.IsActive;
        this.flagE = this.flagF || this.flagB;
        this.Offset = this.Weight / this.floatD;
    }

    public void Step21() {
        if (this.flagC || this.flagF) {
            this.flagF = !this.flagF;
        }
        // Together with the toggle further down, flagA ends as Enabled && flagB: when Enabled it
        // becomes !flagB and is then flipped.
        if (this.Enabled) {
            this.flagA = !this.flagB;
        }
        // DoubleValue is doubleB; after the constants below doubleB ends 9584 and doubleA 3477.
        this.DoubleValue = this.doubleD;
        this.doubleA = this.doubleD;
        this.doubleA = 2158;
        this.doubleA = 8446;
        this.doubleA = 3477;
        this.Name = this.Name;
        this.textC = this.Name;
        this.DoubleValue = 9794;
        this.doubleC = 639;
        this.doubleB = 9584;
        if (this.Enabled || this.flagA) {
            this.flagA = !this.flagA;
        }
        this.floatG = this.floatE + this.floatG;
        this.CountG = 40418;
        this.CountK = 83802;
        this.CountA = 95582;
        this.Ratio = 721f;
        this.Scale = 7052f;
        this.floatD = 8395f;
    }

    public void Step22() {
        this.floatE = this.floatF - this.floatG;
        // Caption and Title are Text, so textB is prefixed twice: textB "x" and Text "y" give
        // "xy", then "xxy".
        this.Text = this.textB + this.Caption;
        this.flagB = this.flagD || this.flagA;
        this.Weight = this.floatG * this.floatE;
        this.doubleD = 1159;
        this.doubleD = 7730;
        this.doubleC = 1181;
        this.doubleC = this.doubleB / this.doubleC;
        this.Name = this.textB + this.Title;
        this.doubleB = this.doubleA - this.doubleB;
        // DoubleValue is doubleB, so this replaces the difference just stored.
        this.DoubleValue = this.doubleD / this.doubleA;
        if (this.flagE || this.flagB) {
            this.flagB = !this.flagB;
        }
    }

    public void Step23() {
        // A zero CountF throws; CountC is then extended by the second loop and finally overwritten
        // below.
        this.CountC = this.CountB / this.CountF;
        for (int i = 0; i < this.Steps; i++) {
            this.counterA++;
            this.CountD += this.counterA;
        }
        // A zero CountM throws.
        this.CountM = this.CountB / this.CountM;
        // Runs Steps times, stepping Total and summing it into CountC.
        for (int j = 0; j < this.Steps; j++) {
            this.Total++;
            this.CountC += this.Total;
        }
        this.floatD = this.Ratio + this.floatC;
        this.doubleD = this.doubleA + this.doubleC;
        this.CountC = this.counterC - this.CountK;
        // Fires whenever Enabled is set, flipping flagE.
        if (this.Enabled && this.Enabled) {
            this.flagE = !this.flagE;
        }
        this.flagD = this.flagC && this.flagA;
        this.doubleA = 2985;
        this.doubleB = 4471;
        this.doubleB = 8814;
    }

    public void Step24() {
        // CountJ is reassigned a constant just below, so only CountI keeps what this loop
        // accumulates.
        for (int i = 0; i < this.CountT; i++) {
            this.CountJ++;
            this.CountI += this.CountJ;
        }
        this.Caption = string.Format(this.Title, this.textB);
        this.doubleD = this.doubleB / this.doubleA;
        this.CountQ = 60261;
        this.counterE = 21537;
        this.CountJ = 41559;
        // Runs CountH times, summing the rising CountP into CountB.
        for (int i = 0; i < this.CountH; i++) {
            this.CountP++;
            this.CountB += this.CountP;
        }
        this.flagD = this.flagE || this.flagA;
        // Caption is Text, so Text becomes Text followed by textA.
        this.Name = this.Caption + this.textA;
        this.floatB = this.floatD * this.floatE;
        this.Title = string.Format(this.Name, this.textC);
        if (this.flagD || this.flagC) {
            this.flagC = !this.flagC;
        }
    }

    public void Step25() {
        this.CountG = this.CountP - this.CountC;
        this.flagE = this.flagA && this.flagC;
        this.floatB = 1314f;
        this.floatB = 247f;
        this.Weight = 1312f;
        this.CountF = this.CountC - this.CountH;
        // Reads Total before it is replaced two lines later.
        this.CountL = this.CountQ + this.Total;
        this.Caption = this.Name;
        this.Title = this.Name;
        this.Total = this.CountD + this.CountL;
        this.Enabled = this.flagB || this.flagD;
        this.counterB = this.CountG + this.CountG;
        // counterE is the Steps backing field, so the Step23 loop bound now equals CountA.
        this.counterE = this.CountA;
        this.CountH = this.CountA;
    }

    public void Step26() {
        // Text is both the format and its argument.
        this.Label = string.Format(this.Text, this.Text);
        this.textA = this.Label + this.Title;
        // Both lines set Text to textB; the later Text assignment then prefixes textA.
        this.Caption = this.textB;
        this.Caption = this.textB;
        this.CountF = this.CountL;
        this.CountC = this.CountL;
        this.Enabled = this.flagC && this.IsActive;
        this.Label = string.Format(this.textA, this.textB);
        this.Scale = 8265f;
        this.floatE = 1225f;
        this.floatC = 4796f;
        this.doubleA = this.doubleB;
        this.DoubleValue = this.doubleB;
        this.Text = this.textA + this.Name;
        this.textC = string.Format(this.Title, this.textB);
    }

    public void Step27() {
        this.textC = this.Title;
        this.Label = this.Title;
        // These constants set loop bounds and divisors read elsewhere, such as CountS in Step05,
        // CountT in Step24 and CountU in Step11.
        this.CountS = 27302;
        this.CountE = 95408;
        this.CountU = 35724;
        this.CountP = 35459;
        this.CountJ = 68854;
        this.CountT = 98575;
        this.doubleB = this.doubleC - this.doubleD;
        // Each condition reads flags changed by the previous one; flagF is finally set to flagB &&
        // flagA regardless.
        if (this.flagD) {
            this.flagB = !this.IsActive;
        }
        this.Caption = string.Format(this.Name, this.Label);
        if (this.flagF || this.IsActive) {
            this.IsActive = !this.IsActive;
        }
        if (this.flagD && this.flagF) {
            this.flagF = !this.flagF;
        }
        if (this.flagB) {
            this.flagD = !this.flagD;
        }
        this.flagF = this.flagB && this.flagA;
    }

    public void Step28() {
        this.CountA = this.CountR + this.CountT;
        // IsActive || IsActive leaves flagD unchanged.
        this.IsActive = this.IsActive || this.IsActive;
        this.doubleC = this.doubleD / this.doubleB;
        this.doubleD = 4349;
        this.doubleA = 767;
        this.doubleA = 8117;
        this.flagB = this.IsActive || this.flagF;
        if (this.flagC || this.flagE) {
            this.flagE = !this.flagE;
        }
        // Name is Text, so Text is doubled.
        this.Text = this.Name + this.Name;
        this.floatE = this.Scale + this.floatE;
        // Reads flagE after the toggle above.
        if (this.flagE) {
            this.flagC = !this.flagD;
        }
        this.CountU = this.CountT * this.counterB;
    }

    public void Step29() {
        this.floatE = this.floatE + this.floatG;
        if (this.flagE && this.flagF) {
            this.flagB = !this.flagB;
        }
        this.doubleB = 331;
        this.doubleD = 6281;
        this.doubleD = 9829;
        this.Offset = 6957f;
        this.floatG = 5289f;
        this.floatD = 4473f;
        this.doubleC = 9221;
        this.DoubleValue = 7304;
        this.DoubleValue = 1574;
        // Uses doubleA before it is set to 2833; DoubleValue writes doubleB, which ends 9562.
        this.doubleC = this.doubleA - this.doubleC;
        this.textC = this.Text;
        this.Name = this.Text;
        this.doubleA = 2833;
        this.doubleB = 7561;
        this.DoubleValue = 9562;
        // Offset is floatF, so that line leaves 6957 in place and floatE copies it.
        this.floatF = this.Offset;
        this.floatE = this.Offset;
        this.CountM = 90577;
        this.counterC = 99207;
        this.CountR = 85697;
    }

    public void Step30() {
        this.floatC = this.floatC * this.floatB;
        if (this.flagE && this.flagA) {
            this.IsActive = !this.IsActive;
        }
        // Replaced below by CountU plus CountR, which is 41108 + CountR.
        this.CountN = 96811;
        this.Divisor = 88538;
        this.CountU = 41108;
        this.Title = string.Format(this.Caption, this.textA);
        this.floatB = this.floatD + this.Scale;
        // Steps minus CountH.
        this.CountE = this.counterE - this.CountH;
        // doubleC, doubleB and doubleA end at the constants 716, 2656 and 9131.
        this.doubleC = this.doubleD;
        this.doubleA = this.doubleD;
        this.flagB = this.flagB || this.flagC;
        this.CountN = this.CountU + this.CountR;
        this.doubleC = 716;
        this.doubleB = 2656;
        this.doubleA = 9131;
    }
}
