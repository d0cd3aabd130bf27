/*
 * Exposes the exports of the native GalriRio.dll as managed methods, one per export, and
 * implements ITordalio. Most wrappers create a fresh output object, call the matching extern
 * declaration and return what the native side produced. In struct-style calls the marshaler copies
 * the output class back. In buffered calls the native side fills a byte array: the wrapper grows
 * it once if the call returns ERROR_BUFFER_OVERFLOW, then decodes the reported bytes with
 * FromData. VELVORA_Design and VELVORA_TechData go to the native library only when their flag is
 * set, and otherwise to BriroLixApiService. SQD_Design instead drives a CSTDLLWrpr session in a
 * fixed order and keeps no state between calls.
 */
using BelraNex;
using CLSTDLLWrpr;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using static CLSTDLLWrpr.Global.STGenConst;

namespace GalriRio
{
    /// <summary>
    /// This class wraps the native GalriRio library. Struct-based calls marshal the input and
    /// output directly. Buffered calls exchange byte arrays that are decoded by FromData, and some
    /// also serialize their input with ToData.
    /// </summary>
    public class GalriRio : ITordalio
    {
        /// <summary>
        /// Holds two version labels as public string constants, reached from outside as
        /// GalriRio.SQDVersion.Customer and GalriRio.SQDVersion.RnD, so callers compare against one
        /// spelling instead of repeating the literals.
        /// </summary>
        public static class SQDVersion
        {
            public const string Customer = "Customer";
            public const string RnD = "R&D";
        }

        /// <summary>
        /// Return code that the buffered wrappers compare against. When a native call returns it,
        /// the wrapper takes the size value the call wrote back as the byte count it needs,
        /// allocates that plus 256 bytes and calls once more. Being protected, it is also visible
        /// to subclasses.
        /// </summary>
        protected const int ERROR_BUFFER_OVERFLOW = -1000000000;

        /// <summary>
        /// Each extern binds one export of GalriRio.dll by its EntryPoint name, with the StdCall
        /// convention and a 32-bit int return. Here both arguments are classes marshaled as
        /// pointers to their unmanaged layout. The input is In only, while [In, Out] on the output
        /// makes the marshaler copy what the native side wrote back into the managed object after
        /// the call returns.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_Alt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_Alt(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_Alt_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] BNP_Alt_Output output
        );

        /// <summary>
        /// Struct-style wrapper. The same sequence (new output, native call, tag and rethrow on
        /// exception, return output) repeats in BNP_Motor, BNP_Standard, BNP_Sup, BNP_TechData,
        /// BNP_TechDataS, CO2CALC_Pressure2Temperature, CS_Design and CS_TechData.
        /// </summary>
        public BNP_Alt_Output BNP_Alt(BNP_Alt_Input input)
        {
            // The output object has to exist before the call, because the marshaler builds the
            // native-side memory from it and copies the results back into it. A fresh instance per
            // call means no field carries over from an earlier result.
            var output = new BNP_Alt_Output();
            try
            {
                // The int returned by the export is not kept. The caller sees only the fields the
                // native side wrote into output.
                Native_Call_BNP_Alt(input, output);
            }
            catch (Exception ex)
            {
                // Records the export name and the input object that was passed as entries in the
                // exception's Data dictionary, so a handler further up can report which call
                // failed and with what arguments.
                ex.Data.Add("func", "BNP_Alt");
                ex.Data.Add("in", input);
                // The same exception object continues up the stack, now carrying the func and in
                // entries.
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Same struct-in, struct-out binding shape as BNP_Alt, for the BNP_Motor export.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_Motor", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_Motor(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_Motor_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] BNP_Motor_Output output
        );

        /// <summary>
        /// Returns the output class filled in by the native BNP_Motor call. Exceptions get the func
        /// and in Data entries before they leave.
        /// </summary>
        public BNP_Motor_Output BNP_Motor(BNP_Motor_Input input)
        {
            var output = new BNP_Motor_Output();
            try
            {
                Native_Call_BNP_Motor(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "BNP_Motor");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Buffered binding. Output is a caller-owned byte array, size tells the native side its
        /// capacity, and written receives the number of bytes produced. Unlike the later buffered
        /// bindings, capacity and byte count travel in two separate arguments instead of one ref
        /// value.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_Motors", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_Motors(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_Motors_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                int size,
                ref int written
        );

        /// <summary>
        /// The result comes from bytes, not from a marshaled class: the native side fills a byte
        /// array and BNP_Motors_Output.FromData decodes it. Exceptions raised in the call, the
        /// retry or the decoding are all tagged as in BNP_Alt.
        /// </summary>
        public BNP_Motors_Output BNP_Motors(BNP_Motors_Input input)
        {
            var output = new BNP_Motors_Output();

            try
            {
                // Starts at 0 and only has meaning after a call. The native side writes the
                // produced byte count here, or on overflow the value the code then sizes the new
                // array from.
                int buffer_size = 0;
                // Initial capacity of 4096 bytes. Results larger than this take the overflow path
                // below.
                byte[] buffer = new byte[4096];
                int ret = Native_Call_BNP_Motors(input, buffer, buffer.Length, ref buffer_size);

                // Grow-and-retry. Suppose the first call returns ERROR_BUFFER_OVERFLOW with
                // buffer_size set to 5000: the new array holds 5256 bytes, and its length is
                // passed as the new capacity. Only one retry is made, and whatever the second call
                // returns is used as is.
                if (ret == ERROR_BUFFER_OVERFLOW)
                {
                    buffer = new byte[buffer_size + 256];
                    ret = Native_Call_BNP_Motors(input, buffer, buffer.Length, ref buffer_size);
                }

                // A positive byte count means there is a payload to decode. With zero or a
                // negative count nothing is read, and the native return code goes into result
                // instead.
                if (buffer_size > 0)
                {
                    // The stream covers only the first buffer_size bytes, so FromData never sees
                    // the unused tail of the larger array.
                    using (MemoryStream stream = new MemoryStream(buffer, 0, buffer_size))
                    {
                        BinaryReader reader = new BinaryReader(stream);

                        // FromData reads from the start of the stream. How the bytes map onto
                        // fields is decided by BNP_Motors_Output.
                        output.FromData(reader);
                    }
                }
                else
                {
                    // This is the only branch where the wrapper sets result itself. When data was
                    // decoded, result holds whatever FromData left there.
                    output.result = ret;
                }
            }
            catch (Exception ex)
            {
                // Tagging happens here too, so callers can tell a BNP_Motors failure from one in a
                // struct-style wrapper.
                ex.Data.Add("func", "BNP_Motors");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for BNP_Standard, marshaled the same way as BNP_Alt.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_Standard", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_Standard(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_Standard_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] BNP_Standard_Output output
        );

        /// <summary>
        /// Same tag-and-rethrow flow as BNP_Alt. The native return code is dropped, and output
        /// carries the result.
        /// </summary>
        public BNP_Standard_Output BNP_Standard(BNP_Standard_Input input)
        {
            var output = new BNP_Standard_Output();
            try
            {
                Native_Call_BNP_Standard(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "BNP_Standard");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for BNP_Sup: pointer to the input class in, and the output class
        /// copied back after the call.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_Sup", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_Sup(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_Sup_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] BNP_Sup_Output output
        );

        /// <summary>
        /// Returns the output the marshaler copied back from BNP_Sup. Exceptions are tagged with
        /// func and in.
        /// </summary>
        public BNP_Sup_Output BNP_Sup(BNP_Sup_Input input)
        {
            var output = new BNP_Sup_Output();
            try
            {
                Native_Call_BNP_Sup(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "BNP_Sup");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for BNP_TechData.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_TechData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_TechData(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_TechData_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] BNP_TechData_Output output
        );

        /// <summary>
        /// Same flow as BNP_Alt against the BNP_TechData export.
        /// </summary>
        public BNP_TechData_Output BNP_TechData(BNP_TechData_Input input)
        {
            var output = new BNP_TechData_Output();
            try
            {
                Native_Call_BNP_TechData(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "BNP_TechData");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for BNP_TechDataS, a separate export from BNP_TechData with its own
        /// input and output classes.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_TechDataS", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_TechDataS(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_TechDataS_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] BNP_TechDataS_Output output
        );

        /// <summary>
        /// Same flow as BNP_TechData, but with the BNP_TechDataS classes and export.
        /// </summary>
        public BNP_TechDataS_Output BNP_TechDataS(BNP_TechDataS_Input input)
        {
            var output = new BNP_TechDataS_Output();
            try
            {
                Native_Call_BNP_TechDataS(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "BNP_TechDataS");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Hybrid binding. Output is a marshaled class, and size is passed by reference, so the
        /// native side reads a capacity from it and writes back the element count it used.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "BNP_Voltage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_BNP_Voltage(
                [In, MarshalAs(UnmanagedType.LPStruct)] BNP_Voltage_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] BNP_Voltage_Output output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Returns the output class with o_TVoltAry cut down to the number of entries the native
        /// call reported, capped at the 64 slots allocated up front.
        /// </summary>
        public BNP_Voltage_Output BNP_Voltage(BNP_Voltage_Input input)
        {
            var output = new BNP_Voltage_Output();
            // A capacity in array elements, not bytes. It has to match the length given to
            // o_TVoltAry on the next line, because this value is what the native side is told it
            // may fill.
            int size = 64;
            output.o_TVoltAry = new int[size];
            try
            {
                // After the call, size holds the count written back by the native side.
                Native_Call_BNP_Voltage(input, output, ref size);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "BNP_Voltage");
                ex.Data.Add("in", input);
                throw ex;
            }

            // Trims only when fewer than 64 entries were reported. For example, size 10 yields a
            // 10-element array holding entries 0 to 9. With 64 or more, the full 64-element array
            // is returned unchanged, and size 0 gives an empty array. This step sits outside the
            // try block, so a negative size makes the allocation throw without the func and in
            // tags.
            if (size < 64)
            {
                int[] array = new int[size];

                for (int i = 0; i < size; ++i)
                {
                    array[i] = output.o_TVoltAry[i];
                }

                // Replaces the reference, so the returned object holds the shorter array.
                output.o_TVoltAry = array;
            }

            return output;
        }

        /// <summary>
        /// Fully buffered binding. Input arrives as a serialized byte array with its length. Output
        /// is a byte array whose capacity goes in through outSize, and the produced byte count
        /// comes back through the same ref value.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "CO2CALC_CO2BoosterDesign", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_CO2CALC_CO2BoosterDesign(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Serializes the input with ToData, calls the export with an 8192-byte result buffer,
        /// retries once on overflow and decodes the reply with FromData. Serialization runs before
        /// the try block, so a ToData failure propagates without the Data tags.
        /// </summary>
        public CO2CALC_CO2BoosterDesign_Output CO2CALC_CO2BoosterDesign(CO2CALC_CO2BoosterDesign_Input input)
        {
            var output = new CO2CALC_CO2BoosterDesign_Output();

            // The stream grows as ToData writes. ToArray then copies exactly the written bytes, so
            // inputBuffer.Length is the payload size passed as inSize.
            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            try
            {
                // The same variable first holds the capacity handed to the native side and, after
                // the call, the byte count the native side reports.
                int bufferSize = 8192;
                byte[] buffer = new byte[bufferSize];
                int ret = Native_Call_CO2CALC_CO2BoosterDesign(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

                if (ret == ERROR_BUFFER_OVERFLOW)
                {
                    // For example, a reported need of 9000 gives a 9256-byte array.
                    buffer = new byte[bufferSize + 256];
                    // Reset to the new array's length, so the second call is told the real
                    // capacity instead of the size reported by the first call.
                    bufferSize = buffer.Length;
                    ret = Native_Call_CO2CALC_CO2BoosterDesign(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
                }

                // Decodes only the reported bytes. A zero count leaves output without a decoded
                // payload, and result then takes the native return code.
                if (bufferSize > 0)
                {
                    using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                    {
                        BinaryReader reader = new BinaryReader(stream);

                        output.FromData(reader);
                    }
                }
                else
                {
                    output.result = ret;
                }
            }
            catch (Exception ex)
            {
                // Tags the exception with the export name and the input object as the caller
                // passed it, not its serialized bytes.
                ex.Data.Add("func", "CO2CALC_CO2BoosterDesign");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Same fully buffered binding shape as CO2CALC_CO2BoosterDesign.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "CO2CALC_GustavLorentzen", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_CO2CALC_GustavLorentzen(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Works like CO2CALC_CO2BoosterDesign, including the 8192-byte start size, the single
        /// retry and the tagging on failure, but against the CO2CALC_GustavLorentzen export and its
        /// own input and output classes.
        /// </summary>
        public CO2CALC_GustavLorentzen_Output CO2CALC_GustavLorentzen(CO2CALC_GustavLorentzen_Input input)
        {
            var output = new CO2CALC_GustavLorentzen_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            try
            {
                int bufferSize = 8192;
                byte[] buffer = new byte[bufferSize];
                int ret = Native_Call_CO2CALC_GustavLorentzen(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

                // Same retry rule: a reported need of N bytes yields an N + 256 byte array for the
                // one further call.
                if (ret == ERROR_BUFFER_OVERFLOW)
                {
                    buffer = new byte[bufferSize + 256];
                    bufferSize = buffer.Length;
                    ret = Native_Call_CO2CALC_GustavLorentzen(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
                }

                if (bufferSize > 0)
                {
                    using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                    {
                        BinaryReader reader = new BinaryReader(stream);

                        output.FromData(reader);
                    }
                }
                else
                {
                    output.result = ret;
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "CO2CALC_GustaveLorentzen");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for CO2CALC_Pressure2Temperature. Unlike the other two CO2CALC
        /// exports, no serialization is involved.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "CO2CALC_Pressure2Temperature", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_CO2CALC_Pressure2Temperature(
                [In, MarshalAs(UnmanagedType.LPStruct)] CO2CALC_Pressure2Temperature_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] CO2CALC_Pressure2Temperature_Output output
        );

        /// <summary>
        /// Returns the output class filled in by the native side. Exceptions are tagged with func
        /// and in, as in BNP_Alt.
        /// </summary>
        public CO2CALC_Pressure2Temperature_Output CO2CALC_Pressure2Temperature(CO2CALC_Pressure2Temperature_Input input)
        {
            var output = new CO2CALC_Pressure2Temperature_Output();
            try
            {
                Native_Call_CO2CALC_Pressure2Temperature(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "CO2CALC_Pressure2Temperature");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for CS_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "CS_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_CS_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] CS_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] CS_Design_Output output
        );

        /// <summary>
        /// Same tag-and-rethrow flow as BNP_Alt. The native return code is not kept.
        /// </summary>
        public CS_Design_Output CS_Design(CS_Design_Input input)
        {
            var output = new CS_Design_Output();
            try
            {
                Native_Call_CS_Design(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "CS_Design");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for CS_TechData.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "CS_TechData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_CS_TechData(
                [In, MarshalAs(UnmanagedType.LPStruct)] CS_TechData_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] CS_TechData_Output output
        );

        /// <summary>
        /// Same tag-and-rethrow flow as CS_Design, against the CS_TechData export.
        /// </summary>
        public CS_TechData_Output CS_TechData(CS_TechData_Input input)
        {
            var output = new CS_TechData_Output();
            try
            {
                Native_Call_CS_TechData(input, output);
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "CS_TechData");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Mixed binding: serialized byte input with its length, and a marshaled output class that
        /// the native side fills and the marshaler copies back.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "EFI_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_EFI_Design(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] EFI_Design_Output output
        );

        /// <summary>
        /// Serializes the input, passes it to the export and returns the output class as the
        /// marshaler copied it back. There is no try block here, so failures reach the caller
        /// without Data tags.
        /// </summary>
        public EFI_Design_Output EFI_Design(EFI_Design_Input input)
        {
            var output = new EFI_Design_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            // ToData decides the byte layout the native side reads, so the field order it writes
            // has to match what the EFI_Design export expects.
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            // The native return code is not stored. The caller sees only the fields copied back
            // into output.
            Native_Call_EFI_Design(inputBuffer, inputBuffer.Length, output);

            return output;
        }

        /// <summary>
        /// Struct input and byte-array output, with one ref value carrying the capacity in and the
        /// byte count out.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "EFI_LimitRestriction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_EFI_LimitRestriction(
                [In, MarshalAs(UnmanagedType.LPStruct)] EFI_LimitRestriction_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Buffered wrapper without exception tagging: 4096-byte start, one retry on
        /// ERROR_BUFFER_OVERFLOW, then FromData on the reported bytes, or the return code in result
        /// when nothing was written.
        /// </summary>
        public EFI_LimitRestriction_Output EFI_LimitRestriction(EFI_LimitRestriction_Input input)
        {
            var output = new EFI_LimitRestriction_Output();

            byte[] buffer = new byte[4096];
            // Must equal buffer.Length on the way in, because the native side treats this value as
            // the space it may fill.
            int bufferSize = buffer.Length;
            int ret = Native_Call_EFI_LimitRestriction(input, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                // A reported need of 6000 bytes, for example, gives a 6256-byte array for the
                // second call.
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_EFI_LimitRestriction(input, buffer, ref bufferSize);
            }

            // Reads only the first bufferSize bytes. With zero or a negative count, the return
            // code is stored in result instead.
            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for ESC_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "ESC_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_ESC_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] ESC_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] ESC_Design_Output output
        );

        /// <summary>
        /// Plain struct-style call with no try block. Unlike BNP_Alt, exceptions are not tagged
        /// with func and in.
        /// </summary>
        public ESC_Design_Output ESC_Design(ESC_Design_Input input)
        {
            var output = new ESC_Design_Output();

            // The return code is dropped, and output carries whatever the native side wrote.
            Native_Call_ESC_Design(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for ESC_TechData.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "ESC_TechData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_ESC_TechData(
                [In, MarshalAs(UnmanagedType.LPStruct)] ESC_TechData_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] ESC_TechData_Output output
        );

        /// <summary>
        /// Same untagged flow as ESC_Design, against the ESC_TechData export.
        /// </summary>
        public ESC_TechData_Output ESC_TechData(ESC_TechData_Input input)
        {
            var output = new ESC_TechData_Output();

            Native_Call_ESC_TechData(input, output);

            return output;
        }

        /// <summary>
        /// Fully buffered binding for HeatRecovery_Design: serialized input plus length, byte-array
        /// output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "HeatRecovery_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_HeatRecovery_Design(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Same flow as the other serialized-input buffered wrappers, but starting with 12288 bytes
        /// of result space and without exception tagging.
        /// </summary>
        public HeatRecovery_Design_Output HeatRecovery_Design(HeatRecovery_Design_Input input)
        {
            var output = new HeatRecovery_Design_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            // 12288 bytes is three times the usual 4096. For example, a reported need of 13000
            // gives a retry array of 13256 bytes.
            byte[] buffer = new byte[12288];
            int bufferSize = buffer.Length;
            int ret = Native_Call_HeatRecovery_Design(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            // Only one retry is made. If the second call also overflows, the count it reports is
            // still used for the decode-or-result decision below.
            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_HeatRecovery_Design(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            // A positive count selects decoding. Otherwise result receives the native return code.
            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct input, byte-array output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "VELVORA_CRSteps", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_VELVORA_CRSteps(
                [In, MarshalAs(UnmanagedType.LPStruct)] VELVORA_CRSteps_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Buffered wrapper with the 4096-byte start size and one retry, no exception tagging.
        /// FromData decodes the reply, or result gets the return code when nothing was written.
        /// </summary>
        public VELVORA_CRSteps_Output VELVORA_CRSteps(VELVORA_CRSteps_Input input)
        {
            var output = new VELVORA_CRSteps_Output();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            int ret = Native_Call_VELVORA_CRSteps(input, buffer, ref bufferSize);

            // After an overflow, bufferSize holds the need reported by the native side. The new
            // array adds 256 bytes to it, and bufferSize is then set to that array's length.
            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_VELVORA_CRSteps(input, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Declared public, as is Native_Call_VELVORA_TechData, so code outside this class can
        /// reach the export directly. It takes the _Native input and output classes, not
        /// VELVORA_Design_Input and VELVORA_Design_Output.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "VELVORA_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int Native_Call_VELVORA_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] VELVORA_Design_Input_Native input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] VELVORA_Design_Output_Native output
        );

        /// <summary>
        /// CO2 transcritical requests go to the native library. All others are handled by
        /// BriroLixApiService.
        /// </summary>
        public VELVORA_Design_Output VELVORA_Design(VELVORA_Design_Input input, bool isCO2Transcritical)
        {
            // The flag alone selects the backend. No field of input is inspected to make the
            // choice.
            if (isCO2Transcritical)
            {
                // The native call uses separate _Native input and output types. Values are copied
                // field by field in both directions, so a field added to VELVORA_Design_Input or
                // VELVORA_Design_Output has to be added to both copies here as well.
                var output = new VELVORA_Design_Output_Native();

                // The native return value is not kept. Status reaches the caller through
                // output.result, which is copied below.
                Native_Call_VELVORA_Design(new VELVORA_Design_Input_Native
                {
                    i_RPath = input.i_RPath,
                    i_NPath = input.i_NPath,
                    i_CC = input.i_CC,
                    i_CR = input.i_CR,
                    i_DS = input.i_DS,
                    i_FCF = input.i_FCF,
                    i_FCMV = input.i_FCMV,
                    i_FCOF = input.i_FCOF,
                    i_FCV = input.i_FCV,
                    i_FI = input.i_FI,
                    i_Flags = input.i_Flags,
                    i_Method = input.i_Method,
                    i_NET = input.i_NET,
                    i_OP = input.i_OP,
                    i_OV = input.i_OV,
                    i_Q = input.i_Q,
                    i_Ref = input.i_Ref,
                    i_Serie = input.i_Serie,
                    i_T0 = input.i_T0,
                    i_TC = input.i_TC,
                    i_TL = input.i_TL,
                    i_TN = input.i_TN,
                    i_TS = input.i_TS,
                    i_Typ = input.i_Typ
                }, output);

                // Each field of the _Native output is mapped one-to-one onto a new
                // VELVORA_Design_Output, including result and the paired ...1 and ...2 fields, so
                // the caller never receives the _Native type.
                return new VELVORA_Design_Output
                {
                    output_1 = output.output_1,
                    output_2 = output.output_2,
                    o_COS1 = output.o_COS1,
                    o_COS2 = output.o_COS2,
                    o_E1 = output.o_E1,
                    o_E2 = output.o_E2,
                    o_EN1 = output.o_EN1,
                    o_EN2 = output.o_EN2,
                    o_Err = output.o_Err,
                    o_FCF1 = output.o_FCF1,
                    o_FCF2 = output.o_FCF2,
                    o_FCFmax1 = output.o_FCFmax1,
                    o_FCFmax2 = output.o_FCFmax2,
                    o_FCFmin1 = output.o_FCFmin1,
                    o_FCFmin2 = output.o_FCFmin2,
                    o_Hint1 = output.o_Hint1,
                    o_Hint2 = output.o_Hint2,
                    o_I1 = output.o_I1,
                    o_I2 = output.o_I2,
                    o_M1 = output.o_M1,
                    o_M2 = output.o_M2,
                    o_OP1 = output.o_OP1,
                    o_OP2 = output.o_OP2,
                    o_PC1 = output.o_PC1,
                    o_PC2 = output.o_PC2,
                    o_Q1 = output.o_Q1,
                    o_Q2 = output.o_Q2,
                    o_QC1 = output.o_QC1,
                    o_QC2 = output.o_QC2,
                    o_QH1 = output.o_QH1,
                    o_QH2 = output.o_QH2,
                    o_Qmax1 = output.o_Qmax1,
                    o_Qmax2 = output.o_Qmax2,
                    o_Qmin1 = output.o_Qmin1,
                    o_Qmin2 = output.o_Qmin2,
                    o_QN1 = output.o_QN1,
                    o_QN2 = output.o_QN2,
                    o_QU1 = output.o_QU1,
                    o_QU2 = output.o_QU2,
                    o_T1 = output.o_T1,
                    o_T2 = output.o_T2,
                    o_TH1 = output.o_TH1,
                    o_TH2 = output.o_TH2,
                    o_VG1 = output.o_VG1,
                    o_VG2 = output.o_VG2,
                    result = output.result
                };
            }
            else
            {
                // A new BriroLixApiService is created on every non-transcritical call.
                BriroLixApiService galriRioApiService = new BriroLixApiService();
                // The service's VELVORA result is returned directly, with no field copying or
                // extra error handling here.
                return galriRioApiService.VELVORA(input);
            }
        }

        /// <summary>
        /// Public binding that takes VELVORA_TechData_Input and VELVORA_TechData_Output directly,
        /// so no _Native conversion is needed for this export.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "VELVORA_TechData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int Native_Call_VELVORA_TechData(
                [In, MarshalAs(UnmanagedType.LPStruct)] VELVORA_TechData_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] VELVORA_TechData_Output output
        );

        /// <summary>
        /// Same routing as VELVORA_Design: true calls the native export, false calls
        /// BriroLixApiService.VELVORA_TechData.
        /// </summary>
        public VELVORA_TechData_Output VELVORA_TechData(VELVORA_TechData_Input input, bool isCO2Transcritical)
        {
            // Created up front. On the service path it is replaced by the object the service
            // returns.
            var output = new VELVORA_TechData_Output();

            if (isCO2Transcritical)
            {
                // The return code is dropped, and the output class is filled in place by the
                // marshaler.
                Native_Call_VELVORA_TechData(input, output);
                return output;
            }
            else
            {
                BriroLixApiService galriRioApiService = new BriroLixApiService();
                // The service's object replaces the preallocated one, so nothing the caller
                // receives comes from the instance created above.
                output = galriRioApiService.VELVORA_TechData(input);
                return output;
            }
        }

        /// <summary>
        /// Struct-style binding for HS_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "HS_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_HS_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] HS_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] HS_Design_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call: new output, native fill, return.
        /// </summary>
        public HS_Design_Output HS_Design(HS_Design_Input input)
        {
            var output = new HS_Design_Output();

            Native_Call_HS_Design(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for HS_TechData.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "HS_TechData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_HS_TechData(
                [In, MarshalAs(UnmanagedType.LPStruct)] HS_TechData_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] HS_TechData_Output output
        );

        /// <summary>
        /// Same untagged flow as HS_Design, against the HS_TechData export.
        /// </summary>
        public HS_TechData_Output HS_TechData(HS_TechData_Input input)
        {
            var output = new HS_TechData_Output();

            Native_Call_HS_TechData(input, output);

            return output;
        }

        /// <summary>
        /// Struct input, byte-array output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "LH_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_LH_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] LH_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Buffered wrapper, 4096-byte start, one retry on overflow, no exception tagging.
        /// </summary>
        public LH_Design_Output LH_Design(LH_Design_Input input)
        {
            var output = new LH_Design_Output();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // bufferSize goes in as 4096 and comes back as the byte count written, or as the
            // needed size when the call returns ERROR_BUFFER_OVERFLOW.
            int ret = Native_Call_LH_Design(input, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_LH_Design(input, buffer, ref bufferSize);
            }

            // A positive count selects decoding. Otherwise result takes the return code from the
            // last call made.
            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct input, byte-array output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "LLSH_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_LLSH_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] LLSH_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Same buffered flow as LH_Design against the LLSH_Design export.
        /// </summary>
        public LLSH_Design_Output LLSH_Design(LLSH_Design_Input input)
        {
            var output = new LLSH_Design_Output();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            int ret = Native_Call_LLSH_Design(input, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                // For example, a reported need of 4500 bytes gives 4756 bytes for the retry.
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_LLSH_Design(input, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for LWV_CapacityCheck.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "LWV_CapacityCheck", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_LWV_CapacityCheck(
                [In, MarshalAs(UnmanagedType.LPStruct)] LWV_CapacityCheck_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] LWV_CapacityCheck_Output output
        );

        /// <summary>
        /// Plain untagged call. The output class is returned as the marshaler copied it back.
        /// </summary>
        public LWV_CapacityCheck_Output LWV_CapacityCheck(LWV_CapacityCheck_Input input)
        {
            var output = new LWV_CapacityCheck_Output();

            Native_Call_LWV_CapacityCheck(input, output);

            return output;
        }

        /// <summary>
        /// Struct input, byte-array output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "LWV_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_LWV_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] LWV_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Buffered wrapper with the 4096-byte start and one retry. The decoded payload or the
        /// return code ends up in output.
        /// </summary>
        public LWV_Design_Output LWV_Design(LWV_Design_Input input)
        {
            var output = new LWV_Design_Output();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // The first call may fit. Only an ERROR_BUFFER_OVERFLOW return triggers the larger
            // second call.
            int ret = Native_Call_LWV_Design(input, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_LWV_Design(input, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for LWV_VolflowCheck.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "LWV_VolflowCheck", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_LWV_VolflowCheck(
                [In, MarshalAs(UnmanagedType.LPStruct)] LWV_VolflowCheck_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] LWV_VolflowCheck_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call.
        /// </summary>
        public LWV_VolflowCheck_Output LWV_VolflowCheck(LWV_VolflowCheck_Input input)
        {
            var output = new LWV_VolflowCheck_Output();

            Native_Call_LWV_VolflowCheck(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for OHF_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "OHF_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_OHF_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] OHF_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] OHF_Design_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call. The return code is not kept.
        /// </summary>
        public OHF_Design_Output OHF_Design(OHF_Design_Input input)
        {
            var output = new OHF_Design_Output();

            Native_Call_OHF_Design(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for OHK_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "OHK_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_OHK_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] OHK_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] OHK_Design_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call, same shape as OHF_Design.
        /// </summary>
        public OHK_Design_Output OHK_Design(OHK_Design_Input input)
        {
            var output = new OHK_Design_Output();

            Native_Call_OHK_Design(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for OS_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "OS_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_OS_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] OS_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] OS_Design_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call.
        /// </summary>
        public OS_Design_Output OS_Design(OS_Design_Input input)
        {
            var output = new OS_Design_Output();

            Native_Call_OS_Design(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for OS_TechData.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "OS_TechData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_OS_TechData(
                [In, MarshalAs(UnmanagedType.LPStruct)] OS_TechData_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] OS_TechData_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call against OS_TechData.
        /// </summary>
        public OS_TechData_Output OS_TechData(OS_TechData_Input input)
        {
            var output = new OS_TechData_Output();

            Native_Call_OS_TechData(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for PACC_PCPDesign.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "PACC_PCPDesign", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_PACC_PCPDesign(
                [In, MarshalAs(UnmanagedType.LPStruct)] PACC_PCPDesign_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] PACC_PCPDesign_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call. Output carries the result.
        /// </summary>
        public PACC_PCPDesign_Output PACC_PCPDesign(PACC_PCPDesign_Input input)
        {
            var output = new PACC_PCPDesign_Output();

            Native_Call_PACC_PCPDesign(input, output);

            return output;
        }

        /// <summary>
        /// Struct input, byte-array output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "RECEIV_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_RECEIV_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] RECEIV_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Buffered wrapper with the 4096-byte start, one retry and FromData decoding. There is no
        /// exception tagging.
        /// </summary>
        public RECEIV_Design_Output RECEIV_Design(RECEIV_Design_Input input)
        {
            var output = new RECEIV_Design_Output();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // bufferSize must equal the array length here, because the native side uses it as the
            // space available.
            int ret = Native_Call_RECEIV_Design(input, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_RECEIV_Design(input, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for SACC_CPDesign.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SACC_CPDesign", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SACC_CPDesign(
                [In, MarshalAs(UnmanagedType.LPStruct)] SACC_CPDesign_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] SACC_CPDesign_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call.
        /// </summary>
        public SACC_CPDesign_Output SACC_CPDesign(SACC_CPDesign_Input input)
        {
            var output = new SACC_CPDesign_Output();

            Native_Call_SACC_CPDesign(input, output);

            return output;
        }

        /// <summary>
        /// Fully buffered binding for SACC_OCADesign: serialized input plus length, byte-array
        /// output.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SACC_OCADesign", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SACC_OCADesign(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Serializes with ToData, calls with 4096 bytes of result space, retries once on overflow
        /// and decodes with FromData. There is no exception tagging.
        /// </summary>
        public SACC_OCADesign_Output SACC_OCADesign(SACC_OCADesign_Input input)
        {
            var output = new SACC_OCADesign_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            // The serialized layout written by ToData is what the native export parses, so its
            // field order has to stay in step with the export.
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            int ret = Native_Call_SACC_OCADesign(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            // On overflow the array is rebuilt at the reported size plus 256, and bufferSize is
            // reset to that length for the second call.
            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_SACC_OCADesign(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            // With no bytes reported, result receives the native return code instead of a decoded
            // payload.
            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Fully buffered binding for SACC_OCWDesign, same shape as SACC_OCADesign.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SACC_OCWDesign", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SACC_OCWDesign(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Same flow as SACC_OCADesign against the SACC_OCWDesign export.
        /// </summary>
        public SACC_OCWDesign_Output SACC_OCWDesign(SACC_OCWDesign_Input input)
        {
            var output = new SACC_OCWDesign_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // Input length and output capacity are passed separately, and only outSize is written
            // back.
            int ret = Native_Call_SACC_OCWDesign(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_SACC_OCWDesign(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Mixed binding: serialized input plus length, and a marshaled output class filled in
        /// place.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SACC_OSDesign", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SACC_OSDesign(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] SACC_OSDesign_Output output
        );

        /// <summary>
        /// Serializes the input, then returns the output class as copied back. There is no buffer
        /// sizing and no tagging.
        /// </summary>
        public SACC_OSDesign_Output SACC_OSDesign(SACC_OSDesign_Input input)
        {
            var output = new SACC_OSDesign_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            // The return code is not stored. The caller sees only the copied-back fields of
            // output.
            Native_Call_SACC_OSDesign(inputBuffer, inputBuffer.Length, output);

            return output;
        }

        /// <summary>
        /// Fully buffered binding for SACP_GetAcpDesignation.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SACP_GetAcpDesignation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SACP_GetAcpDesignation(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Serialized-input buffered wrapper with a 4096-byte start and one retry, no tagging.
        /// </summary>
        public SACP_GetAcpDesignation_Output SACP_GetAcpDesignation(SACP_GetAcpDesignation_Input input)
        {
            var output = new SACP_GetAcpDesignation_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // Input bytes and their count go first, then the result array and its ref capacity,
            // matching the extern's argument order.
            int ret = Native_Call_SACP_GetAcpDesignation(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_SACP_GetAcpDesignation(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Fully buffered binding for SACP_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SACP_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SACP_Design(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Same serialized-input buffered flow as SACP_GetAcpDesignation.
        /// </summary>
        public SACP_Design_Output SACP_Design(SACP_Design_Input input)
        {
            var output = new SACP_Design_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // If the 4096 bytes suffice, bufferSize returns the count written and no retry is
            // made.
            int ret = Native_Call_SACP_Design(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_SACP_Design(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Fully buffered binding for SACP_GetMotorList.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SACP_GetMotorList", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SACP_GetMotorList(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Serialized-input buffered wrapper with the smallest start size in this class.
        /// </summary>
        public SACP_GetMotorList_Output SACP_GetMotorList(SACP_GetMotorList_Input input)
        {
            var output = new SACP_GetMotorList_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            // Only 256 bytes at first, so larger replies go through the retry. For example, a
            // reported need of 300 gives a 556-byte array.
            byte[] buffer = new byte[256];
            int bufferSize = buffer.Length;
            int ret = Native_Call_SACP_GetMotorList(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            // After the single retry, the count and return code of the second call decide between
            // decoding and storing result.
            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_SACP_GetMotorList(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct-style binding for SHK_Design.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SHK_Design", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SHK_Design(
                [In, MarshalAs(UnmanagedType.LPStruct)] SHK_Design_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] SHK_Design_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call.
        /// </summary>
        public SHK_Design_Output SHK_Design(SHK_Design_Input input)
        {
            var output = new SHK_Design_Output();

            Native_Call_SHK_Design(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for SHK_TechData.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "SHK_TechData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_SHK_TechData(
                [In, MarshalAs(UnmanagedType.LPStruct)] SHK_TechData_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] SHK_TechData_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call, same shape as SHK_Design.
        /// </summary>
        public SHK_TechData_Output SHK_TechData(SHK_TechData_Input input)
        {
            var output = new SHK_TechData_Output();

            Native_Call_SHK_TechData(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for TE_TempPress.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "TE_TempPress", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_TE_TempPress(
                [In, MarshalAs(UnmanagedType.LPStruct)] TE_TempPress_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] TE_TempPress_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call. The output class carries the result.
        /// </summary>
        public TE_TempPress_Output TE_TempPress(TE_TempPress_Input input)
        {
            var output = new TE_TempPress_Output();

            Native_Call_TE_TempPress(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for TE_TempRef.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "TE_TempRef", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_TE_TempRef(
                [In, MarshalAs(UnmanagedType.LPStruct)] TE_TempRef_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] TE_TempRef_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call, same shape as TE_TempPress.
        /// </summary>
        public TE_TempRef_Output TE_TempRef(TE_TempRef_Input input)
        {
            var output = new TE_TempRef_Output();

            Native_Call_TE_TempRef(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for WBCFG_BubbleTemp.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBCFG_BubbleTemp", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBCFG_BubbleTemp(
                [In, MarshalAs(UnmanagedType.LPStruct)] WBCFG_BubbleTemp_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] WBCFG_BubbleTemp_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call.
        /// </summary>
        public WBCFG_BubbleTemp_Output WBCFG_BubbleTemp(WBCFG_BubbleTemp_Input input)
        {
            var output = new WBCFG_BubbleTemp_Output();

            Native_Call_WBCFG_BubbleTemp(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for WBCFG_DewTemp.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBCFG_DewTemp", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBCFG_DewTemp(
                [In, MarshalAs(UnmanagedType.LPStruct)] WBCFG_DewTemp_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] WBCFG_DewTemp_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call, same shape as WBCFG_BubbleTemp.
        /// </summary>
        public WBCFG_DewTemp_Output WBCFG_DewTemp(WBCFG_DewTemp_Input input)
        {
            var output = new WBCFG_DewTemp_Output();

            Native_Call_WBCFG_DewTemp(input, output);

            return output;
        }

        /// <summary>
        /// Struct-style binding for WBCFG_Interchange.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBCFG_Interchange", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBCFG_Interchange(
                [In, MarshalAs(UnmanagedType.LPStruct)] WBCFG_Interchange_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] WBCFG_Interchange_Output output
        );

        /// <summary>
        /// Plain untagged struct-style call.
        /// </summary>
        public WBCFG_Interchange_Output WBCFG_Interchange(WBCFG_Interchange_Input input)
        {
            var output = new WBCFG_Interchange_Output();

            Native_Call_WBCFG_Interchange(input, output);

            return output;
        }

        /// <summary>
        /// Fully buffered binding for WBCFG_Package.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBCFG_Package", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBCFG_Package(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Serialized-input buffered wrapper with a 4096-byte start and one retry. Unlike the other
        /// WBCFG wrappers, failures during the call or decoding are tagged with func and in.
        /// </summary>
        public WBCFG_Package_Output WBCFG_Package(WBCFG_Package_Input input)
        {
            var output = new WBCFG_Package_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            // ToData runs before this try block, so only failures in the native calls and in
            // FromData receive the Data tags.
            try
            {
                byte[] buffer = new byte[4096];
                int bufferSize = buffer.Length;
                int ret = Native_Call_WBCFG_Package(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

                // For example, a reported need of 7000 bytes gives a 7256-byte retry array.
                if (ret == ERROR_BUFFER_OVERFLOW)
                {
                    buffer = new byte[bufferSize + 256];
                    bufferSize = buffer.Length;
                    ret = Native_Call_WBCFG_Package(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
                }

                if (bufferSize > 0)
                {
                    using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                    {
                        BinaryReader reader = new BinaryReader(stream);

                        output.FromData(reader);
                    }
                }
                else
                {
                    output.result = ret;
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("func", "WBCFG_Package");
                ex.Data.Add("in", input);
                throw ex;
            }

            return output;
        }

        /// <summary>
        /// Fully buffered binding for WBCFG_ScrollComb.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBCFG_ScrollComb", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBCFG_ScrollComb(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Serialized-input buffered wrapper, 4096-byte start, one retry, no tagging.
        /// </summary>
        public WBCFG_ScrollComb_Output WBCFG_ScrollComb(WBCFG_ScrollComb_Input input)
        {
            var output = new WBCFG_ScrollComb_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // bufferSize enters as the capacity and leaves as the written count, or as the needed
            // size on overflow.
            int ret = Native_Call_WBCFG_ScrollComb(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_WBCFG_ScrollComb(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct input, byte-array output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBPOLY_PolyCalc", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBPOLY_PolyCalc(
                [In, MarshalAs(UnmanagedType.LPStruct)] WBPOLY_PolyCalc_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Buffered wrapper for WBPOLY_PolyCalc with the 4096-byte start and one retry. The input
        /// class is marshaled directly, not serialized.
        /// </summary>
        public WBPOLY_PolyCalc_Output WBPOLY_PolyCalc(WBPOLY_PolyCalc_Input input)
        {
            var output = new WBPOLY_PolyCalc_Output();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // After this call, bufferSize is the byte count that the decode below relies on.
            int ret = Native_Call_WBPOLY_PolyCalc(input, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_WBPOLY_PolyCalc(input, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Fully buffered binding for WBSEER_SEERCoefficient.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBSEER_SEERCoefficient", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBSEER_SEERCoefficient(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int outSize
        );

        /// <summary>
        /// Serialized-input buffered wrapper with the largest start size in this class and no
        /// tagging.
        /// </summary>
        public WBSEER_SEERCoefficient_Output WBSEER_SEERCoefficient(WBSEER_SEERCoefficient_Input input)
        {
            var output = new WBSEER_SEERCoefficient_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            // 16384 bytes of initial space. A reported need of 20000, for example, gives a
            // 20256-byte retry array.
            byte[] buffer = new byte[16384];
            int bufferSize = buffer.Length;
            int ret = Native_Call_WBSEER_SEERCoefficient(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_WBSEER_SEERCoefficient(inputBuffer, inputBuffer.Length, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Struct input, byte-array output with a ref capacity and byte count.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBSEER_SEERConstants", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBSEER_SEERConstants(
                [In, MarshalAs(UnmanagedType.LPStruct)] WBSEER_SEERConstants_Input input,
                [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] output,
                [In, Out] ref int size
        );

        /// <summary>
        /// Buffered wrapper for WBSEER_SEERConstants: 4096-byte start, one retry, FromData or
        /// result.
        /// </summary>
        public WBSEER_SEERConstants_Output WBSEER_SEERConstants(WBSEER_SEERConstants_Input input)
        {
            var output = new WBSEER_SEERConstants_Output();

            byte[] buffer = new byte[4096];
            int bufferSize = buffer.Length;
            // The input class is marshaled directly here, while WBSEER_SEERCoefficient serializes
            // its input.
            int ret = Native_Call_WBSEER_SEERConstants(input, buffer, ref bufferSize);

            if (ret == ERROR_BUFFER_OVERFLOW)
            {
                buffer = new byte[bufferSize + 256];
                bufferSize = buffer.Length;
                ret = Native_Call_WBSEER_SEERConstants(input, buffer, ref bufferSize);
            }

            if (bufferSize > 0)
            {
                using (MemoryStream stream = new MemoryStream(buffer, 0, bufferSize))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    output.FromData(reader);
                }
            }
            else
            {
                output.result = ret;
            }

            return output;
        }

        /// <summary>
        /// Mixed binding: serialized input plus length, and a marshaled output class filled in
        /// place.
        /// </summary>
        [DllImportAttribute(@"GalriRio.dll", EntryPoint = "WBSEPR_SEPRCoefficient", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int Native_Call_WBSEPR_SEPRCoefficient(
                [In, MarshalAs(UnmanagedType.LPArray)] byte[] input,
                int inSize,
                [In, Out, MarshalAs(UnmanagedType.LPStruct)] WBSEPR_SEPRCoefficient_Output output
        );

        /// <summary>
        /// Serializes the input and returns the copied-back output class. There is no buffer sizing
        /// and no tagging.
        /// </summary>
        public WBSEPR_SEPRCoefficient_Output WBSEPR_SEPRCoefficient(WBSEPR_SEPRCoefficient_Input input)
        {
            var output = new WBSEPR_SEPRCoefficient_Output();

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter inputWriter = new BinaryWriter(inputStream);
            input.ToData(inputWriter);
            byte[] inputBuffer = inputStream.ToArray();

            // The return code is not kept. Output carries whatever the native side wrote.
            Native_Call_WBSEPR_SEPRCoefficient(inputBuffer, inputBuffer.Length, output);

            return output;
        }

        /// <summary>
        /// Returns the evaporator results, then the sProfile text in the SWVersion slot and the Ax
        /// value converted to int in the scrollComponentalFlag slot. It works through a CSTDLLWrpr
        /// session rather than GalriRio.dll.
        /// </summary>
        public (List<CEvapOutStr> evapOutStr, string SWVersion, int scrollComponentalFlag) SQD_Design(CEvapIn cEvapIn, int appVersion, string sSWVersion)
        {
            // sProfile and Ax are passed by reference to every session call below except the
            // close, so the values left after CalcEvap are the ones returned.
            string sProfile = "";
            long Ax = 0;
            int nRet = -1;

            // Filled by CalcEvap through its ref parameter. If CalcEvap adds nothing, an empty
            // list is returned.
            List<CEvapOutStr> evapOutStr = new List<CEvapOutStr>();

            // A new wrapper instance is created per call, so no session is shared between
            // SQD_Design calls made through this method.
            var ste = new CSTDLLWrpr();
            // The session is opened first with the caller's sSWVersion. The database, application
            // type and calculation steps below run against it in this order.
            ste.OpenSTCalcSession(sSWVersion, ref sProfile, ref Ax);

            int isExistingTable = 0;
            // The database file is looked up under a data folder below the application's base
            // directory.
            string dbFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\data\stgen.mdb";
            ste.OpenSTCalcDB(isExistingTable, dbFilePath, ref sProfile, ref Ax);

            // The value passed is one more than appVersion, e.g. appVersion 2 is sent as 3.
            ste.SetApplicationType(appVersion + 1, ref sProfile, ref Ax);

            // The current culture is saved so it can be put back once CalcEvap returns.
            var oldCulture = System.Globalization.CultureInfo.CurrentCulture;
            // For the calculation, the thread's current culture is de-DE. Any culture-sensitive
            // number formatting or parsing on this thread then uses a comma as the decimal
            // separator, e.g. 1,5 for one and a half.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            ste.CalcEvap(cEvapIn, ref evapOutStr, ref sProfile, ref Ax, ref nRet);
            // Restores the caller's culture, so code after this method formats numbers as before.
            System.Globalization.CultureInfo.CurrentCulture = oldCulture;

            string sReturn = string.Empty;
            long nReturn = 0;
            // Closes the session opened at the start before the results are returned.
            ste.CloseSTSession(ref sReturn, ref nReturn);

            // Convert.ToInt32 on a long throws OverflowException when Ax lies outside the int
            // range. Within range the value passes through unchanged, e.g. 5 stays 5.
            return (evapOutStr, sProfile, Convert.ToInt32(Ax));
        }

    }
}
