/*
 * Reads a table of typed values from another process's memory at hex addresses, converts some of
 * them, and joins them into one delimited row that BuildOutput returns only when the row has
 * changed. AddressTable needs its SetFlag calls before BuildAddressTable, then ReadValues, then
 * BuildOutput; the table order fixes the column order of both the header and the row.
 * ProcessWatcher keeps known process ids between Refresh calls, so the first call records a
 * baseline and later calls collect starts and ends for GetReport. Main copies command-line
 * switches into static ScanForm settings before the form runs, and GradientProgressBar paints its
 * own gradient bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;


//--------------------------------------------------
internal sealed class AddressTable
{
    /// <summary>
    /// Selects how many bytes ReadValues reads for an entry and how it decodes them: Double 8,
    /// Float 4, Int 4, Short 2, Byte 1. None gets no read and adds no value to the row.
    /// </summary>
    internal enum ValueType
    {
        None,
        Double,
        Float,
        Int,
        Short,
        Byte
    }

    /// <summary>
    /// Operation ReadValues applies to a Double entry after reading it, with the entry's operand as
    /// the right-hand side; Float, Int, Short and Byte entries ignore it.
    /// </summary>
    internal enum ArithmeticOp
    {
        None,
        Add,
        Subtract,
        Multiply,
        Divide
    }

    /// <summary>
    /// Entries in the order they are read and written out; BuildAddressTable refills the list, and
    /// both the header and the value row walk it in this order, so a column's position is its index
    /// here.
    /// </summary>
    private List<AddressEntry> data = new List<AddressEntry>();
    /// <summary>
    /// Holds the last outcome message; BuildAddressTable and ReadValues reset it to empty, and
    /// ReadValues sets it when the target process is missing or ambiguous.
    /// </summary>
    internal string Status = String.Empty;

    /// <summary>
    /// The table is built here at once, so module flags set after construction only take effect
    /// after another BuildAddressTable call.
    /// </summary>
    internal AddressTable(string pProcessName)
    {
        ProcessName = pProcessName;
        Status = String.Empty;
        BuildAddressTable();
    }

    #region Process stuff
    /// <summary>
    /// Default target name, kept until the constructor stores its argument through the setter
    /// below.
    /// </summary>
    private string processName = StringResources.Get(-1179155242);
    private string ProcessName
    {
        get { return processName; }
        // Trimmed and lowercased before Process.GetProcessesByName sees it, so padded or
        // mixed-case input is stored as one normalized name.
        set { processName = value.Trim().ToLowerInvariant(); }
    }

    /// <summary>
    /// One flag per module name, keyed in lowercase; a name with no entry counts as detected.
    /// </summary>
    private Dictionary<string, bool> moduleDetected = new Dictionary<string, bool>();
    internal void ClearFlags()
    {
        // Forgets every flag, so the next BuildAddressTable includes all guarded entries again.
        moduleDetected.Clear();
    }
    internal void SetFlag(string pName, bool pDetected)
    {
        // Keys are lowercased on both store and lookup, so SetFlag("ABC", false) and a later check
        // of "abc" hit the same entry; storing a name again overwrites its earlier value.
        if (moduleDetected.ContainsKey(pName.ToLowerInvariant()))
        {
            moduleDetected[pName.ToLowerInvariant()] = pDetected;
        }
        else
        {
            moduleDetected.Add(pName.ToLowerInvariant(), pDetected);
        }
    }
    /// <summary>
    /// Unknown names default to true, so a guarded entry stays in the table unless SetFlag stored
    /// false for that exact name.
    /// </summary>
    private bool isModuleDetected(string pName)
    {
        return (moduleDetected.ContainsKey(pName.ToLowerInvariant()) ? moduleDetected[pName.ToLowerInvariant()] : true);
    }
    internal string DescribeFlags()
    {
        // Builds one formatted piece per flag, in the dictionary's enumeration order, choosing one
        // of two fixed strings for true or false; the result is empty when no flag is set.
        string Result = String.Empty;

        foreach (var i in moduleDetected)
        {
            Result += String.Format(StringResources.Get(-1179155277), i.Key, ((i.Value == true) ? StringResources.Get(-1179155235) : StringResources.Get(-1179155293)));
        }

        return Result;
    }

    #endregion

    internal void BuildAddressTable()
    {
        // Clears the list before refilling it, so calling this twice does not duplicate entries.
        // Each entry gets a description, value type, hex address text, and optionally an operation
        // with operand and a number format. Entries inside the isModuleDetected blocks are added
        // only when that flag is true or unset, which shifts the position of every later column.
        Status = String.Empty;
        data.Clear();
        data.Add(new AddressEntry(StringResources.Get(-1179155260), ValueType.Double, StringResources.Get(-1179155211), StringResources.Get(-1179155230)));
        data.Add(new AddressEntry(StringResources.Get(-1179155695), ValueType.Double, StringResources.Get(-1179155700), StringResources.Get(-1179155655)));
        // With Subtract and 273.15, a raw reading of 300.0 becomes 26.85 in ReadValues; the last
        // argument is the number format used when the value is written out.
        data.Add(new AddressEntry(StringResources.Get(-1179155661), ValueType.Double, StringResources.Get(-1179155665), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179155620), ValueType.Double, StringResources.Get(-1179155626), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179155645), ValueType.Float, StringResources.Get(-1179155595)));
        // Byte entries end up in IntValue in the range 0 to 255 and are written with plain
        // ToString, not with Format.
        data.Add(new AddressEntry(StringResources.Get(-1179155614), ValueType.Byte, StringResources.Get(-1179155562)));
        data.Add(new AddressEntry(StringResources.Get(-1179155581), ValueType.Byte, StringResources.Get(-1179155529)));
        data.Add(new AddressEntry(StringResources.Get(-1179155548), ValueType.Byte, StringResources.Get(-1179155500)));
        data.Add(new AddressEntry(StringResources.Get(-1179155519), ValueType.Byte, StringResources.Get(-1179155465)));
        data.Add(new AddressEntry(StringResources.Get(-1179155484), ValueType.Byte, StringResources.Get(-1179155958)));
        data.Add(new AddressEntry(StringResources.Get(-1179155961), ValueType.Double, StringResources.Get(-1179155926), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179155929), ValueType.Double, StringResources.Get(-1179155894), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179155897), ValueType.Double, StringResources.Get(-1179155862), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179155865), ValueType.Double, StringResources.Get(-1179155830), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179155833), ValueType.Double, StringResources.Get(-1179155798)));
        data.Add(new AddressEntry(StringResources.Get(-1179155801), ValueType.Double, StringResources.Get(-1179155766)));
        data.Add(new AddressEntry(StringResources.Get(-1179155769), ValueType.Double, StringResources.Get(-1179155734)));
        data.Add(new AddressEntry(StringResources.Get(-1179155737), ValueType.Double, StringResources.Get(-1179156214)));
        data.Add(new AddressEntry(StringResources.Get(-1179156217), ValueType.Double, StringResources.Get(-1179156178)));
        data.Add(new AddressEntry(StringResources.Get(-1179156133), ValueType.Double, StringResources.Get(-1179156158)));
        data.Add(new AddressEntry(StringResources.Get(-1179156097), ValueType.Double, StringResources.Get(-1179156122)));
        data.Add(new AddressEntry(StringResources.Get(-1179156077), ValueType.Double, StringResources.Get(-1179156038)));
        data.Add(new AddressEntry(StringResources.Get(-1179156041), ValueType.Double, StringResources.Get(-1179156001)));
        data.Add(new AddressEntry(StringResources.Get(-1179156020), ValueType.Double, StringResources.Get(-1179155980)));
        data.Add(new AddressEntry(StringResources.Get(-1179155999), ValueType.Double, StringResources.Get(-1179156471)));
        data.Add(new AddressEntry(StringResources.Get(-1179156474), ValueType.Double, StringResources.Get(-1179156434)));
        data.Add(new AddressEntry(StringResources.Get(-1179156389), ValueType.Double, StringResources.Get(-1179156414)));
        data.Add(new AddressEntry(StringResources.Get(-1179156353), ValueType.Double, StringResources.Get(-1179156378)));
        data.Add(new AddressEntry(StringResources.Get(-1179156333), ValueType.Double, StringResources.Get(-1179156294)));
        data.Add(new AddressEntry(StringResources.Get(-1179156297), ValueType.Double, StringResources.Get(-1179156258)));
        data.Add(new AddressEntry(StringResources.Get(-1179156277), ValueType.Double, StringResources.Get(-1179156238)));
        data.Add(new AddressEntry(StringResources.Get(-1179156241), ValueType.Double, StringResources.Get(-1179140330)));
        data.Add(new AddressEntry(StringResources.Get(-1179140349), ValueType.Double, StringResources.Get(-1179140310)));
        data.Add(new AddressEntry(StringResources.Get(-1179140313), ValueType.Double, StringResources.Get(-1179140274)));
        data.Add(new AddressEntry(StringResources.Get(-1179140229), ValueType.Double, StringResources.Get(-1179140242)));
        data.Add(new AddressEntry(StringResources.Get(-1179140197), ValueType.Double, StringResources.Get(-1179140210)));
        data.Add(new AddressEntry(StringResources.Get(-1179140165), ValueType.Double, StringResources.Get(-1179140178)));
        data.Add(new AddressEntry(StringResources.Get(-1179140133), ValueType.Double, StringResources.Get(-1179140146)));
        // The four entries below are present only when this name is flagged true or has no flag;
        // SetFlag with false drops them on the next rebuild.
        if (isModuleDetected(StringResources.Get(-1179140101)))
        {
            data.Add(new AddressEntry(StringResources.Get(-1179140116), ValueType.Double, StringResources.Get(-1179140592)));
            data.Add(new AddressEntry(StringResources.Get(-1179140595), ValueType.Double, StringResources.Get(-1179140559)));
            data.Add(new AddressEntry(StringResources.Get(-1179140562), ValueType.Double, StringResources.Get(-1179140526)));
            data.Add(new AddressEntry(StringResources.Get(-1179140529), ValueType.Double, StringResources.Get(-1179140493)));
        }
        data.Add(new AddressEntry(StringResources.Get(-1179140512), ValueType.Double, StringResources.Get(-1179140459)));
        // A Float entry with an explicit format; ReadValues widens it to double and formats it
        // like a Double entry.
        data.Add(new AddressEntry(StringResources.Get(-1179140478), ValueType.Float, StringResources.Get(-1179140429), StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179140448), ValueType.Double, StringResources.Get(-1179140399)));
        data.Add(new AddressEntry(StringResources.Get(-1179140402), ValueType.Double, StringResources.Get(-1179140353)));
        data.Add(new AddressEntry(StringResources.Get(-1179140372), ValueType.Double, StringResources.Get(-1179140844)));
        data.Add(new AddressEntry(StringResources.Get(-1179140863), ValueType.Double, StringResources.Get(-1179140814)));
        data.Add(new AddressEntry(StringResources.Get(-1179140817), ValueType.Double, StringResources.Get(-1179140782)));
        data.Add(new AddressEntry(StringResources.Get(-1179140785), ValueType.Double, StringResources.Get(-1179140750), StringResources.Get(-1179155230)));
        data.Add(new AddressEntry(StringResources.Get(-1179140753), ValueType.Double, StringResources.Get(-1179140720)));
        data.Add(new AddressEntry(StringResources.Get(-1179140723), ValueType.Double, StringResources.Get(-1179140688)));
        data.Add(new AddressEntry(StringResources.Get(-1179140691), ValueType.Double, StringResources.Get(-1179140656), StringResources.Get(-1179155230)));
        data.Add(new AddressEntry(StringResources.Get(-1179140659), ValueType.Double, StringResources.Get(-1179140630), StringResources.Get(-1179155230)));
        data.Add(new AddressEntry(StringResources.Get(-1179140633), ValueType.Double, StringResources.Get(-1179141112)));
        data.Add(new AddressEntry(StringResources.Get(-1179141115), ValueType.Double, StringResources.Get(-1179141066)));
        // The same string serves here as the flag name and as the guarded entry's description.
        if (isModuleDetected(StringResources.Get(-1179141085)))
        {
            data.Add(new AddressEntry(StringResources.Get(-1179141085), ValueType.Double, StringResources.Get(-1179141037)));
        }
        data.Add(new AddressEntry(StringResources.Get(-1179141056), ValueType.Double, StringResources.Get(-1179141007)));
        data.Add(new AddressEntry(StringResources.Get(-1179141010), ValueType.Double, StringResources.Get(-1179140975)));
        data.Add(new AddressEntry(StringResources.Get(-1179140978), ValueType.Double, StringResources.Get(-1179140943), StringResources.Get(-1179155230)));
        data.Add(new AddressEntry(StringResources.Get(-1179140946), ValueType.Double, StringResources.Get(-1179140897)));
        data.Add(new AddressEntry(StringResources.Get(-1179140916), ValueType.Double, StringResources.Get(-1179140865)));
        data.Add(new AddressEntry(StringResources.Get(-1179140884), ValueType.Double, StringResources.Get(-1179141345), StringResources.Get(-1179155230)));
        data.Add(new AddressEntry(StringResources.Get(-1179141364), ValueType.Double, StringResources.Get(-1179141335), StringResources.Get(-1179155230)));
        data.Add(new AddressEntry(StringResources.Get(-1179141338), ValueType.Double, StringResources.Get(-1179141289)));
        data.Add(new AddressEntry(StringResources.Get(-1179141308), ValueType.Double, StringResources.Get(-1179141259)));
        if (isModuleDetected(StringResources.Get(-1179141278)))
        {
            data.Add(new AddressEntry(StringResources.Get(-1179141278), ValueType.Double, StringResources.Get(-1179141230)));
        }
        data.Add(new AddressEntry(StringResources.Get(-1179141233), ValueType.Double, StringResources.Get(-1179141193)));
        data.Add(new AddressEntry(StringResources.Get(-1179141212), ValueType.Double, StringResources.Get(-1179141175)));
        data.Add(new AddressEntry(StringResources.Get(-1179141178), ValueType.Double, StringResources.Get(-1179141151)));
        data.Add(new AddressEntry(StringResources.Get(-1179141602), ValueType.Byte, StringResources.Get(-1179141576)));
        data.Add(new AddressEntry(StringResources.Get(-1179141579), ValueType.Byte, StringResources.Get(-1179141542)));
        data.Add(new AddressEntry(StringResources.Get(-1179141545), ValueType.Byte, StringResources.Get(-1179141507)));
        data.Add(new AddressEntry(StringResources.Get(-1179141526), ValueType.Double, StringResources.Get(-1179141486)));
        data.Add(new AddressEntry(StringResources.Get(-1179141489), ValueType.Double, StringResources.Get(-1179141449)));
        data.Add(new AddressEntry(StringResources.Get(-1179141468), ValueType.Double, StringResources.Get(-1179141430)));
        data.Add(new AddressEntry(StringResources.Get(-1179141433), ValueType.Double, StringResources.Get(-1179141395)));
        data.Add(new AddressEntry(StringResources.Get(-1179141862), ValueType.Double, StringResources.Get(-1179141885)));
        data.Add(new AddressEntry(StringResources.Get(-1179141840), ValueType.Double, StringResources.Get(-1179141800)));
        if (isModuleDetected(StringResources.Get(-1179141803)))
        {
            data.Add(new AddressEntry(StringResources.Get(-1179141803), ValueType.Double, StringResources.Get(-1179141817)));
        }
        data.Add(new AddressEntry(StringResources.Get(-1179141772), ValueType.Double, StringResources.Get(-1179141785)));
        data.Add(new AddressEntry(StringResources.Get(-1179141740), ValueType.Byte, StringResources.Get(-1179141703)));
        data.Add(new AddressEntry(StringResources.Get(-1179141706), ValueType.Double, StringResources.Get(-1179141670), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179141673), ValueType.Double, StringResources.Get(-1179141637), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179141656), ValueType.Double, StringResources.Get(-1179142116), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179142135), ValueType.Double, StringResources.Get(-1179142083), ArithmeticOp.Subtract, 273.15, StringResources.Get(-1179155655)));
        data.Add(new AddressEntry(StringResources.Get(-1179142102), ValueType.Double, StringResources.Get(-1179142061)));
        data.Add(new AddressEntry(StringResources.Get(-1179142080), ValueType.Double, StringResources.Get(-1179142039)));
        data.Add(new AddressEntry(StringResources.Get(-1179142042), ValueType.Double, StringResources.Get(-1179142001)));
        data.Add(new AddressEntry(StringResources.Get(-1179141956), ValueType.Double, StringResources.Get(-1179141979)));
        // Five guarded entries, one of them a Byte; they come and go together with this one flag.
        if (isModuleDetected(StringResources.Get(-1179141934)))
        {
            data.Add(new AddressEntry(StringResources.Get(-1179141939), ValueType.Double, StringResources.Get(-1179141891)));
            data.Add(new AddressEntry(StringResources.Get(-1179141910), ValueType.Double, StringResources.Get(-1179142373)));
            data.Add(new AddressEntry(StringResources.Get(-1179142392), ValueType.Double, StringResources.Get(-1179142343)));
            data.Add(new AddressEntry(StringResources.Get(-1179142346), ValueType.Byte, StringResources.Get(-1179142307)));
            data.Add(new AddressEntry(StringResources.Get(-1179142326), ValueType.Double, StringResources.Get(-1179142275)));
        }
        data.Add(new AddressEntry(StringResources.Get(-1179142294), ValueType.Double, StringResources.Get(-1179142256)));
        data.Add(new AddressEntry(StringResources.Get(-1179142259), ValueType.Double, StringResources.Get(-1179142221)));
        data.Add(new AddressEntry(StringResources.Get(-1179142240), ValueType.Double, StringResources.Get(-1179142186)));
        data.Add(new AddressEntry(StringResources.Get(-1179142205), ValueType.Double, StringResources.Get(-1179142167)));
        data.Add(new AddressEntry(StringResources.Get(-1179142170), ValueType.Double, StringResources.Get(-1179142655)));
        data.Add(new AddressEntry(StringResources.Get(-1179142594), ValueType.Double, StringResources.Get(-1179142620)));
        data.Add(new AddressEntry(StringResources.Get(-1179142575), ValueType.Double, StringResources.Get(-1179142585)));
        data.Add(new AddressEntry(StringResources.Get(-1179142540), ValueType.Double, StringResources.Get(-1179142502)));
        data.Add(new AddressEntry(StringResources.Get(-1179142505), ValueType.Double, StringResources.Get(-1179142467)));
        data.Add(new AddressEntry(StringResources.Get(-1179142486), ValueType.Double, StringResources.Get(-1179142444)));
        data.Add(new AddressEntry(StringResources.Get(-1179142463), ValueType.Double, StringResources.Get(-1179142421)));
        data.Add(new AddressEntry(StringResources.Get(-1179142888), ValueType.Double, StringResources.Get(-1179142909)));
        data.Add(new AddressEntry(StringResources.Get(-1179142864), ValueType.Double, StringResources.Get(-1179142821)));
        data.Add(new AddressEntry(StringResources.Get(-1179142840), ValueType.Byte, StringResources.Get(-1179142797)));
        data.Add(new AddressEntry(StringResources.Get(-1179142816), ValueType.Byte, StringResources.Get(-1179142771)));
        data.Add(new AddressEntry(StringResources.Get(-1179142726), ValueType.Byte, StringResources.Get(-1179142746)));
        data.Add(new AddressEntry(StringResources.Get(-1179142701), ValueType.Byte, StringResources.Get(-1179142659)));
        data.Add(new AddressEntry(StringResources.Get(-1179142678), ValueType.Byte, StringResources.Get(-1179143150)));
        data.Add(new AddressEntry(StringResources.Get(-1179143153), ValueType.Byte, StringResources.Get(-1179143125)));
        data.Add(new AddressEntry(StringResources.Get(-1179143080), ValueType.Byte, StringResources.Get(-1179143097)));
        data.Add(new AddressEntry(StringResources.Get(-1179143052), ValueType.Byte, StringResources.Get(-1179143010)));
        data.Add(new AddressEntry(StringResources.Get(-1179143029), ValueType.Double, StringResources.Get(-1179142992)));
        data.Add(new AddressEntry(StringResources.Get(-1179142995), ValueType.Double, StringResources.Get(-1179142958)));
        data.Add(new AddressEntry(StringResources.Get(-1179142961), ValueType.Double, StringResources.Get(-1179142923)));
        data.Add(new AddressEntry(StringResources.Get(-1179142942), ValueType.Double, StringResources.Get(-1179143416)));
        data.Add(new AddressEntry(StringResources.Get(-1179143419), ValueType.Byte, StringResources.Get(-1179143381)));
        data.Add(new AddressEntry(StringResources.Get(-1179143336), ValueType.Byte, StringResources.Get(-1179143360)));
        data.Add(new AddressEntry(StringResources.Get(-1179143299), ValueType.Byte, StringResources.Get(-1179143272)));
        data.Add(new AddressEntry(StringResources.Get(-1179143275), ValueType.Byte, StringResources.Get(-1179143234)));
        data.Add(new AddressEntry(StringResources.Get(-1179143253), ValueType.Byte, StringResources.Get(-1179141542)));
        // Last column of the row; every value, this one included, is followed by the separator
        // string.
        data.Add(new AddressEntry(StringResources.Get(-1179143213), ValueType.Double, StringResources.Get(-1179143173), StringResources.Get(-1179155230)));
    }
    //--------------------------------------------------
    internal bool ReadValues()
    {
        // Reads every entry once from the single running process with the stored name, and returns
        // false without reading when there are zero or several such processes. On success it
        // stores each raw and converted value in its entry and then rebuilds HistoryValues. On
        // failure HistoryValues keeps its previous text, so a following BuildOutput sees no
        // change.
        Status = String.Empty;
        int ErrorCode = 0;
        byte[] ReadB;

        System.Diagnostics.Process[] processes = Process.GetProcessesByName(ProcessName);
        if (processes.Length == 0)
        {
            Status = StringResources.Get(-1179143192);
            MessageBox.Show(StringResources.Get(-1179143671), ScanForm.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        // Both error paths also show a modal message box, so ReadValues blocks until it is
        // dismissed; with two matching processes neither is read.
        if (processes.Length > 1)
        {
            Status = StringResources.Get(-1179143588);
            MessageBox.Show(StringResources.Get(-1179143575), ScanForm.windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        // The handle opened here serves every read in the loop and is closed after it.
        ProcessMemory pm = new ProcessMemory();
        pm.SetProcess(processes[0]);
        pm.OpenProcess();

        Int32 I;
        Double d;
        foreach (var x in data)
        {
            I = 0;
            // The address is parsed as hexadecimal into a 32-bit int: "1F0" gives 496, "FFFFFFFF"
            // gives -1, and a value needing more than eight hex digits throws OverflowException
            // out of ReadValues.
            int Address = int.Parse(x.Address, System.Globalization.NumberStyles.HexNumber);
            switch (x.Kind)
            {
                case ValueType.Double:
                    ReadB = pm.ReadProcessMemory((IntPtr)(Address), 8, out ErrorCode);
                    // BitConverter.ToString writes the bytes as hex pairs joined by dashes, so
                    // eight bytes become 23 characters.
                    x.RawHex = BitConverter.ToString(ReadB);
                    // Decoded in the machine's byte order by BitConverter.
                    d = BitConverter.ToDouble(ReadB, 0);
                    // DoubleValue first gets the raw reading, so entries without an operation keep
                    // it as is.
                    x.DoubleValue = d;
                    // A zero operand skips the step entirely, so Divide never divides by zero;
                    // with Subtract and 273.15 a raw 373.15 becomes 100.0.
                    if ((x.Arithmetic != ArithmeticOp.None) && (x.operand != 0d))
                    {
                        switch (x.Arithmetic)
                        {
                            case ArithmeticOp.Add:
                                d += x.operand;
                                break;
                            case ArithmeticOp.Subtract:
                                d -= x.operand;
                                break;
                            case ArithmeticOp.Multiply:
                                d *= x.operand;
                                break;
                            case ArithmeticOp.Divide:
                                d /= x.operand;
                                break;
                        }
                        x.DoubleValue = d;
                    }
                    break;
                case ValueType.Float:
                    // Four bytes are read as a single-precision float and widened to double; no
                    // arithmetic is applied here, even when the entry has an operation.
                    ReadB = pm.ReadProcessMemory((IntPtr)(Address), 4, out ErrorCode);
                    x.RawHex = BitConverter.ToString(ReadB);
                    Single SingleValue = BitConverter.ToSingle(ReadB, 0);
                    d = SingleValue;
                    x.DoubleValue = d;
                    break;
                case ValueType.Int:
                    ReadB = pm.ReadProcessMemory((IntPtr)(Address), 4, out ErrorCode);
                    x.RawHex = BitConverter.ToString(ReadB);
                    I = BitConverter.ToInt32(ReadB, 0);
                    x.IntValue = I;
                    break;
                case ValueType.Short:
                    // ToInt16 sign-extends into the Int32: bytes FF-FF give -1, not 65535.
                    ReadB = pm.ReadProcessMemory((IntPtr)(Address), 2, out ErrorCode);
                    x.RawHex = BitConverter.ToString(ReadB);
                    I = BitConverter.ToInt16(ReadB, 0);
                    x.IntValue = I;
                    break;
                case ValueType.Byte:
                    ReadB = pm.ReadProcessMemory((IntPtr)(Address), 1, out ErrorCode);
                    x.RawHex = BitConverter.ToString(ReadB);
                    // A single byte is taken unsigned, so FF gives 255.
                    I = ReadB[0];
                    x.IntValue = I;
                    break;
            }
        }
        try
        {
            // Closing is wrapped so that an exception while releasing the handle does not turn a
            // finished read into a failure.
            pm.CloseHandle();
        }
        catch {}

        pm = null;
        // The row is rebuilt only after every read has finished, so it holds readings from this
        // pass alone.
        HistoryValues = String.Empty;
        foreach (var x in data)
        {
            switch (x.Kind)
            {
                case ValueType.Double:
                case ValueType.Float:
                    // Double and Float values use each entry's Format string, and the integer
                    // kinds use plain ToString. Each value is followed by the same separator, so
                    // the row ends with one.
                    HistoryValues = HistoryValues + x.DoubleValue.ToString(x.Format) + StringResources.Get(-1179150022);
                    break;
                case ValueType.Int:
                case ValueType.Short:
                case ValueType.Byte:
                    HistoryValues = HistoryValues + x.IntValue.ToString() + StringResources.Get(-1179150022);
                    break;
            }
        }
        return true;
    }

    /// <summary>
    /// prevHistoryValues holds the row last returned by BuildOutput, and HistoryValues the row from
    /// the latest successful ReadValues; both start empty.
    /// </summary>
    private string prevHistoryValues = String.Empty;
    private string HistoryValues = String.Empty;

    internal string BuildOutput(bool GenerateHeader)
    {
        // Returns the latest row, optionally preceded by a header of descriptions, but only when
        // the row differs from the one last returned; otherwise it returns an empty string.
        // Identical consecutive readings therefore produce no output, and a header requested on an
        // unchanged row is dropped as well. Rows A, A, B give A, empty, B.
        string Result = String.Empty;

        if (HistoryValues != prevHistoryValues)
        {
            // Recording the row before it is returned is what makes the next identical call return
            // empty.
            prevHistoryValues = HistoryValues;
            if (GenerateHeader == true)
            {
                foreach (var x in data)
                {
                    // The header uses the same separator and entry order as the value row, so each
                    // description lines up with its value.
                    Result = Result + x.Description + StringResources.Get(-1179150022);
                }
                // A closing string after the descriptions separates the header from the values
                // that follow.
                Result = Result + StringResources.Get(-1179153485);
            }

            Result = Result + prevHistoryValues;
        }

        return Result;
    }
}


//--------------------------------------------------
internal sealed class AddressEntry
{
    /// <summary>
    /// One table row: where to read, how to decode, an optional post-read operation, the output
    /// format, and the latest raw bytes and decoded value, which ReadValues overwrites on each
    /// pass. Arithmetic is applied only to Double entries.
    /// </summary>
    internal AddressTable.ArithmeticOp Arithmetic;
    /// <summary>
    /// Right-hand side for Arithmetic; zero disables the operation in ReadValues.
    /// </summary>
    internal double operand;
    internal bool IsEnabled;
    /// <summary>
    /// IntValue is filled for Int, Short and Byte kinds and DoubleValue for Double and Float; the
    /// other field keeps its previous value.
    /// </summary>
    internal int IntValue;
    internal double DoubleValue;
    internal string Description = String.Empty;
    internal AddressTable.ValueType Kind = AddressTable.ValueType.Double;
    /// <summary>
    /// Hexadecimal text parsed with NumberStyles.HexNumber, which accepts surrounding whitespace
    /// but not a 0x prefix.
    /// </summary>
    internal string Address = String.Empty;
    internal string RawHex = String.Empty;
    /// <summary>
    /// Numeric format string passed to double.ToString; only Double and Float entries use it.
    /// </summary>
    internal string Format = String.Empty;

    /// <summary>
    /// Full form, used for entries whose reading is adjusted by a constant, such as the Subtract
    /// 273.15 entries.
    /// </summary>
    internal AddressEntry(string pName, AddressTable.ValueType pType, string pAddress, AddressTable.ArithmeticOp pOperation, double pConstantValue, string pFormat)
    {
        Description = pName;
        Kind = pType;
        Address = pAddress;
        Arithmetic = pOperation;
        operand = pConstantValue;
        RawHex = String.Empty;
        IsEnabled = false;
        IntValue = 0;
        DoubleValue = 0d;
        Format = pFormat;
    }
    /// <summary>
    /// Like the full form but with no operation; Arithmetic None and operand 0 make ReadValues keep
    /// the raw value.
    /// </summary>
    internal AddressEntry(string pName, AddressTable.ValueType pType, string pAddress, string pFormat)
    {
        Description = pName;
        Kind = pType;
        Address = pAddress;
        Arithmetic = AddressTable.ArithmeticOp.None;
        operand = 0d;
        RawHex = String.Empty;
        IsEnabled = false;
        IntValue = 0;
        DoubleValue = 0d;
        Format = pFormat;
    }
    /// <summary>
    /// Shortest form: no operation, plus a shared default format string fetched from the resources.
    /// </summary>
    internal AddressEntry(string pName, AddressTable.ValueType pType, string pAddress)
    {
        Description = pName;
        Kind = pType;
        Address = pAddress;
        Arithmetic = AddressTable.ArithmeticOp.None;
        operand = 0d;
        RawHex = String.Empty;
        IsEnabled = false;
        IntValue = 0;
        DoubleValue = 0d;
        Format = StringResources.Get(-1179143503);
    }
}
//--------------------------------------------------
public sealed class GradientProgressBar : ProgressBar
{
    /// <summary>
    /// Each brush is created and disposed within one OnPaint call; the fields only hold the brush
    /// of the paint in progress.
    /// </summary>
    private LinearGradientBrush m_BarBrush;
    private LinearGradientBrush m_GradientBrush;

    /// <summary>
    /// m_gradientStart shades the bar colour and m_gradientEnd the background. Both are percentages
    /// that their setters keep within -100..100, so AdjustColor never throws while painting.
    /// </summary>
    private bool m_vertical = false;
    private int m_borderWidth = 1;
    private int m_gradientStart = 30;
    private int m_gradientEnd = 80;

    //---

    public GradientProgressBar()
    {
        // UserPaint hands all drawing to OnPaint, and OptimizedDoubleBuffer paints into an
        // off-screen buffer first to avoid flicker. With the defaults, the background (50, 50, 50)
        // darkens by 80 percent to (10, 10, 10) at the bottom, and the bar colour (0, 186, 255)
        // shades by 30 percent to (0, 131, 179).
        SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);

        BackColor = Color.FromArgb(50, 50, 50);
        ForeColor = Color.FromArgb(0, 186, 255);

        SetForeShade(30);
        SetBackShade(80);
        SetBorderWidth(1);
    }

    //---

    public int GetBorderWidth()
    {
        return m_borderWidth;
    }

    public void SetBorderWidth(int value)
    {
        // Negative widths are stored as 0. OnPaint subtracts the border twice from the bar's width
        // and height, so a width of 3 makes the bar 6 pixels smaller each way.
        m_borderWidth = (value >= 0 ? value : 0);
    }

    //---

    public bool GetVertical()
    {
        return m_vertical;
    }

    public void SetVertical(bool value)
    {
        // The setters do not repaint; a change shows on the next paint.
        m_vertical = value;
    }

    //---

    public int GetForeShade()
    {
        return m_gradientStart;
    }

    public void SetForeShade(int value)
    {
        // Out-of-range values are clamped rather than rejected: 150 is stored as 100 and -150 as
        // -100. Positive values darken and negative ones lighten.
        if ((value >= -100) && (value <= 100))
        {
            m_gradientStart = value;
        }
        else if (value < -100)
        {
            m_gradientStart = -100;
        }
        else if (value > 100)
        {
            m_gradientStart = 100;
        }
    }

    //---

    public int GetBackShade()
    {
        return m_gradientEnd;
    }

    public void SetBackShade(int value)
    {
        // Same clamping as SetForeShade, applied to the background shade.
        if ((value >= -100) && (value <= 100))
        {
            m_gradientEnd = value;
        }
        else if (value < -100)
        {
            m_gradientEnd = -100;
        }
        else if (value > 100)
        {
            m_gradientEnd = 100;
        }
    }

    //---

    protected override void OnPaint(PaintEventArgs e)
    {
        // Paints in two layers: first the full background gradient, then the filled part as a bar
        // sized by Value / Maximum and inset by the border width on each side. Minimum does not
        // enter the fraction.
        Rectangle RectBackground = new Rectangle(0, 0, Width, Height);

        var shadedBackColor = AdjustColor(BackColor, m_gradientEnd);
        // New brushes are created on every paint and disposed once they have filled.
        m_GradientBrush = new LinearGradientBrush(RectBackground, BackColor, shadedBackColor, LinearGradientMode.Vertical);

        // The native bar is drawn only where visual styles are available; the gradient fill drawn
        // next covers the same rectangle.
        if (ProgressBarRenderer.IsSupported)
        {
            if (m_vertical == true)
            {
                ProgressBarRenderer.DrawVerticalBar(e.Graphics, RectBackground);
            }
            else
            {
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, RectBackground);
            }
        }

        e.Graphics.FillRectangle(m_GradientBrush, 0, 0, Width, Height);
        // Disposing right after the fill releases the GDI+ brush; the next paint creates a new
        // one.
        m_GradientBrush.Dispose();

        Rectangle RectMask = new Rectangle(0, 0, Width, Height);

        if (m_vertical == true)
        {
            // Bar height is the filled fraction of the full height minus both borders: Height 100,
            // Value 50, Maximum 100 and border 1 give 50 - 2 = 48.
            RectMask.Height = (int)(RectMask.Height * ((double)Value / Maximum)) - (m_borderWidth * 2);

            // LinearGradientBrush rejects a rectangle with zero width or height, so an exact zero
            // is turned into -1 before the brush is built.
            if (RectMask.Height == 0)
                RectMask.Height = -1;

            // Caps the bar at the inner height so it stays inside the border.
            if (RectMask.Height > (Height - (m_borderWidth * 2)))
                RectMask.Height = (Height - (m_borderWidth * 2));

            RectMask.Width = RectMask.Width - (m_borderWidth * 2);

            if (RectMask.Width == 0)
                RectMask.Width = -1;

            var shadedForeColor = AdjustColor(ForeColor, m_gradientStart);
            m_BarBrush = new LinearGradientBrush(RectMask, ForeColor, shadedForeColor, LinearGradientMode.Vertical);

            // The vertical bar grows upward from the bottom: with the numbers above, barTop is 100
            // - 48 - 1 = 51, so the bar covers rows 51 to 98 and leaves row 99 for the border.
            int barTop = Height - RectMask.Height - m_borderWidth;
            if (barTop == 0)
                barTop = m_borderWidth;

            e.Graphics.FillRectangle(m_BarBrush, m_borderWidth, barTop, RectMask.Width, RectMask.Height);
            m_BarBrush.Dispose();
        }
        else
        {
            // Horizontal width follows the same rule: Width 200, Value 30, Maximum 100 and border
            // 1 give 60 - 2 = 58 pixels, drawn from x = 1.
            RectMask.Width = (int)(RectMask.Width * ((double)Value / Maximum)) - (m_borderWidth * 2);
            if (RectMask.Width == 0)
                RectMask.Width = -1;

            RectMask.Height = RectMask.Height - (m_borderWidth * 2);
            if (RectMask.Height == 0)
                RectMask.Height = -1;

            var shadedForeColor = AdjustColor(ForeColor, m_gradientStart);
            // The horizontal gradient runs from the shaded colour on the left to ForeColor on the
            // right, the reverse of the vertical bar's colour order.
            m_BarBrush = new LinearGradientBrush(RectMask, shadedForeColor, ForeColor, LinearGradientMode.Horizontal);

            e.Graphics.FillRectangle(m_BarBrush, m_borderWidth, m_borderWidth, RectMask.Width, RectMask.Height);
            m_BarBrush.Dispose();
        }
    }

    /// <summary>
    /// A positive percent moves each channel toward black, and a negative one passes to
    /// LightenColor, which moves it toward white; with R 200 and 30 percent the channel becomes 200
    /// - 60 = 140.
    /// </summary>
    private Color AdjustColor(Color c, int percent)
    {
        // Each channel loses its own share, so dark channels change little: G 186 at 30 percent
        // loses 55 (1.86 * 30 = 55.8, truncated). Because the loss never exceeds the channel, the
        // result stays within 0..255.
        if ((percent < -100) || (percent > 100))
        {
            throw new ArgumentOutOfRangeException(StringResources.Get(-1179155364));
        }
        if (percent < 0)
        {
            // The sign is flipped for LightenColor, so -40 lightens by 40 percent.
            return LightenColor(c, percent * -1);
        }
        else
        {
            int a = c.A;
            int r = c.R - (int)(((float)c.R / 100) * percent);
            int g = c.G - (int)(((float)c.G / 100) * percent);
            int b = c.B - (int)(((float)c.B / 100) * percent);

            return Color.FromArgb(a, r, g, b);
        }
    }

    private Color LightenColor(Color c, int percent)
    {
        if ((percent < 0) || (percent > (100)))
        {
            throw new ArgumentOutOfRangeException(StringResources.Get(-1179155364));
        }

        int a = c.A;
        // Each channel moves the given share of its distance to 255: R 100 at 50 percent gains 155
        // / 100 * 50 = 77.5, truncated to 77, giving 177. Alpha is kept.
        int r = c.R + (int)((((float)(255 - c.R)) / 100) * percent);
        int g = c.G + (int)((((float)(255 - c.G)) / 100) * percent);
        int b = c.B + (int)((((float)(255 - c.B)) / 100) * percent);

        return Color.FromArgb(a, r, g, b);
    }
}

//--------------------------------------------------
internal static class Program
{
    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        // Each argument is lowercased and tested against the switches in order, and the first
        // match wins; unmatched arguments are ignored. The form is only created after all
        // arguments are applied, so ScanForm sees these static settings from the start.
        if (args.Length > 0)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // Exact-match switches only set a static flag, so repeating one has no further
                // effect.
                if (args[i].ToLowerInvariant() == StringResources.Get(-1179143507))
                {
                    ScanForm.verboseMode = true;
                }
                else
                    if (args[i].ToLowerInvariant() == StringResources.Get(-1179143460))
                {
                    ScanForm.unattendedMode = true;
                }
                else
                        if (args[i].ToLowerInvariant().StartsWith(StringResources.Get(-1179143465)))
                {
                    // This value is cut from the lowercased argument, so it is stored in
                    // lowercase, while the other prefixed values below keep their original case.
                    ScanForm.extraArgument = args[i].ToLowerInvariant().Substring(StringResources.Get(-1179143465).Length).Trim();
                }
                else
                    if (args[i].ToLowerInvariant().StartsWith(StringResources.Get(-1179143481)))
                {
                    // After trimming, a value that begins or ends with the marker string loses one
                    // character at that end, so a wrapped value arrives unwrapped.
                    ScanForm.secondaryArgument = args[i].Substring(StringResources.Get(-1179143481).Length).Trim();
                    if (ScanForm.secondaryArgument.StartsWith(StringResources.Get(-1179143448)))
                    {
                        ScanForm.secondaryArgument = ScanForm.secondaryArgument.Substring(1).Trim();
                    }
                    if (ScanForm.secondaryArgument.EndsWith(StringResources.Get(-1179143448)))
                    {
                        ScanForm.secondaryArgument = ScanForm.secondaryArgument.Substring(0, (ScanForm.secondaryArgument.Length - 1)).Trim();
                    }
                }
                else
                            if (args[i].ToLowerInvariant().StartsWith(StringResources.Get(-1179143456)))
                {
                    // Same unwrapping as the previous value.
                    ScanForm.driverArgument = args[i].Substring(StringResources.Get(-1179143456).Length).Trim();
                    if (ScanForm.driverArgument.StartsWith(StringResources.Get(-1179143448)))
                    {
                        ScanForm.driverArgument = ScanForm.driverArgument.Substring(1).Trim();
                    }
                    if (ScanForm.driverArgument.EndsWith(StringResources.Get(-1179143448)))
                    {
                        ScanForm.driverArgument = ScanForm.driverArgument.Substring(0, (ScanForm.driverArgument.Length - 1)).Trim();
                    }
                }
                else
                                if (args[i].ToLowerInvariant() == StringResources.Get(-1179143920))
                {
                    ScanForm.forceFullProc = true;
                }
                else
                    if (args[i].ToLowerInvariant() == StringResources.Get(-1179143936))
                {
                    ScanForm.forceHighVoltage = true;
                }
                else
        if (args[i].ToLowerInvariant().StartsWith(StringResources.Get(-1179143882)))
                {
                    // The prefix test runs on the lowercased argument, but the stored path is cut
                    // from the original text and keeps its case; it is unwrapped the same way as
                    // the values above.
                    ScanForm.externalAppPath = args[i].Substring(StringResources.Get(-1179143882).Length).Trim();
                    if (ScanForm.externalAppPath.StartsWith(StringResources.Get(-1179143448)))
                    {
                        ScanForm.externalAppPath = ScanForm.externalAppPath.Substring(1).Trim();
                    }
                    if (ScanForm.externalAppPath.EndsWith(StringResources.Get(-1179143448)))
                    {
                        ScanForm.externalAppPath = ScanForm.externalAppPath.Substring(0, (ScanForm.externalAppPath.Length - 1)).Trim();
                    }
                }
        }
        }

        // SetCompatibleTextRenderingDefault throws once a window exists, so both calls come before
        // the form is created; false selects GDI-based text rendering for controls.
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        // Run blocks until the form closes, so Main ends with it.
        Application.Run(new ScanForm());
    }
}

//--------------------------------------------------
internal sealed class ProcessWatcher
{
    //---
    private bool FirstTime = false;
    //---

    private SortedDictionary<int, string> BaseClients = new SortedDictionary<int, string>();
    /// <summary>
    /// BaseClients maps every process id seen so far to a description. EndedClients is scratch
    /// space within one Refresh, and ChangedClients holds the starts and ends found by the latest
    /// Refresh.
    /// </summary>
    private SortedDictionary<int, string> EndedClients = new SortedDictionary<int, string>();
    private SortedDictionary<int, string> ChangedClients = new SortedDictionary<int, string>();
    //---
    //--------------------------------------------------
    private string ProcessMsg = String.Empty;
    /// <summary>
    /// Starts with empty snapshots, so the first Refresh records a baseline.
    /// </summary>
    internal ProcessWatcher()
    {
        Reset();
    }
    //--------------------------------------------------
    internal string GetStatus()
    {
        // Message from the latest Refresh: a note about an unmatched new process, an error text,
        // or empty.
        return ProcessMsg;
    }
    //--------------------------------------------------
    internal void Reset()
    {
        // Clearing BaseClients makes the next Refresh a first pass again, which records a baseline
        // and reports no changes.
        BaseClients.Clear();
        EndedClients.Clear();
        ChangedClients.Clear();
        ProcessMsg = String.Empty;
    }
    //--------------------------------------------------
    internal int Refresh()
    {
        // Takes a snapshot of all processes and compares it with BaseClients. It returns -1 when a
        // new process matches one of the watched names, 1 after a finished snapshot without a
        // match, and 0 when enumeration threw. Only processes missing from BaseClients are
        // checked, so a match is not reported again while it keeps running: a first call that sees
        // a match returns -1, and a next call with nothing new returns 1.
        int Result = 0;
        // Once Found is true, the name checks stop for the rest of the loop and the return value
        // becomes -1.
        bool Found = false;
        //---
        ProcessMsg = String.Empty;
        // ChangedClients describes only the latest call; clearing it first keeps older changes out
        // of GetReport.
        ChangedClients.Clear();
        //---
        FirstTime = (BaseClients.Count == 0);
        //---
        string ProcName = String.Empty;
        // Every id of this snapshot is collected, including skipped ones, so skipped processes
        // still count as running in the end check below.
        List<int> CurrentIds = new List<int>();
        //---
        try
        {
            //---
            System.Diagnostics.Process[] Processes = System.Diagnostics.Process.GetProcesses();
            //
            if (Processes.Length > 0)
            {
                //
                string LowerName;
                //
                DateTime StartTime;

                // Three process names are skipped by exact, case-sensitive comparison, and so are
                // id 0 and already known ids, so each process is described once while it runs.
                // When reading them throws, the start time falls back to DateTime(0) and the file
                // name to the process name.
                string FileName;
                //
                foreach (var Process in Processes)
                {
                    //
                    CurrentIds.Add(Process.Id);
                    //
                    ProcName = Process.ProcessName;
                    //
                    if (!ProcName.Equals(StringResources.Get(-1179143897)) && !ProcName.Equals(StringResources.Get(-1179143854)) && !ProcName.Equals(StringResources.Get(-1179143872)) && (Process.Id > 0) && (!BaseClients.ContainsKey(Process.Id)))
                    {
                        //
                        if (Found == false)
                        {
                            // Two names must match exactly and three only as prefixes, all
                            // compared against the lowercased name; the first hit ends the checks.
                            LowerName = ProcName.ToLowerInvariant();
                            //
                            if (Found == false)
                            {
                                if (LowerName == StringResources.Get(-1179143811))
                                {
                                    Found = true;
                                }
                            }
                            //
                            if (Found == false)
                            {
                                if (LowerName == StringResources.Get(-1179143829))
                                {
                                    Found = true;
                                }
                            }
                            //
                            if (Found == false)
                            {
                                if (LowerName.StartsWith(StringResources.Get(-1179143784)))
                                {
                                    Found = true;
                                }
                            }
                            //
                            if (Found == false)
                            {
                                if (LowerName.StartsWith(StringResources.Get(-1179143789)))
                                {
                                    Found = true;
                                }
                            }
                            //
                            if (Found == false)
                            {
                                if (LowerName.StartsWith(StringResources.Get(-1179143793)))
                                {
                                    Found = true;
                                }
                            }
                            //
                            if (Found == false)
                            {
                                // Each unmatched new process overwrites this message, so it names
                                // the last one checked before any match.
                                ProcessMsg = StringResources.Get(-1179143759) + Process.Id + StringResources.Get(-1179143717) + ProcName;
                            }
                        }
                        //
                        try
                        {
                            //
                            StartTime = Process.StartTime;
                            //
                        }
                        catch
                        {
                            //
                            StartTime = new DateTime(0);
                            //
                        }

                        //
                        FileName = ProcName;
                        //
                        try
                        {
                            //
                            FileName = Process.MainModule.FileName;
                            //
                        }
                        catch { }
                        //
                        BaseClients.Add(Process.Id, String.Format(StringResources.Get(-1179143724), ProcName, FileName, StartTime));

                        // On later calls each new process is also put in ChangedClients, which
                        // collects all changes for the report, both starts and ends.
                        if (FirstTime == false)
                        {
                            //
                            ChangedClients.Add(Process.Id, String.Format(StringResources.Get(-1179143738), ProcName, FileName, StartTime));
                        }
                    }
                }
            }
            //
            if (FirstTime == false)
            {
                // Ends are detected only from the second call on. EndedClients is filled here and
                // emptied below because BaseClients cannot be changed while its keys are being
                // enumerated.
                foreach (var ID in BaseClients.Keys)
                {
                    // A known id not in the current list has ended; EndedClients collects it so it
                    // can be taken out of BaseClients below.
                    if (!CurrentIds.Contains(ID))
                    {
                        if (!EndedClients.ContainsKey(ID))
                        {
                            // The end time recorded is the moment of detection, not when the
                            // process exited.
                            EndedClients.Add(ID, BaseClients[ID] + StringResources.Get(-1179150022) + DateTime.Now);
                            // Unlike start records, end records carry an extra leading string,
                            // which keeps the two apart in the report.
                            ChangedClients.Add(ID, StringResources.Get(-1179143712) + BaseClients[ID] + StringResources.Get(-1179150022) + DateTime.Now);
                        }
                    }
                }
                foreach (var ID in EndedClients.Keys)
                {
                    try
                    {
                        // A process that later reuses an ended id is seen as new once.
                        BaseClients.Remove(ID);
                    }
                    catch { }
                }
                // Cleared so that EndedClients holds nothing between calls.
                EndedClients.Clear();
            }

            Processes = null;
            // Result becomes 1 only after the whole snapshot succeeded; an exception leaves it at
            // 0.
            Result = 1;
        }
        catch (Exception E)
        {
            // The error text replaces any earlier ProcessMsg from this call.
            ProcessMsg = StringResources.Get(-1179144162) + E.Message;
        }

        // A match takes precedence over the error code, so -1 can be returned even when
        // enumeration threw afterwards.
        if (Found == true)
        {
            return -1;
        }
        else
        {
            return Result;
        }
    }
    //--------------------------------------------------
    internal string GetReport()
    {
        // Uses FirstTime from the latest Refresh. After a first pass it lists every baseline
        // process; later it lists only the recorded starts and ends under a different heading, or
        // returns an empty string when nothing changed. Lines come out in ascending id order
        // because the dictionaries are sorted.
        string Result = String.Empty;

        if (FirstTime == true)
        {
            Result = StringResources.Get(-1179144132);
            foreach (var Client in BaseClients)
            {
                Result = Result + String.Format(StringResources.Get(-1179144127), Client.Key, Client.Value);
            }
        }
        else
        {
            if (ChangedClients.Count > 0)
            {
                Result = StringResources.Get(-1179144079);
                foreach (var Client in ChangedClients)
                {
                    Result = Result + String.Format(StringResources.Get(-1179144127), Client.Key, Client.Value);
                }
            }
        }

        return Result;
    }
    //--------------------------------------------------
} //--- Class
