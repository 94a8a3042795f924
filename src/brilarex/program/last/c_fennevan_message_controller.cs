/*
 * Builds localized result texts and colour and score bundles from numeric codes.
 * getMessageByFennevan turns two coefficients into colours through c_sys and passes them, via
 * showMatrix, to getText. getText turns a shape tag into a semaphore mode and lets
 * c_color_checker.checkAll produce the text. TurnOnSemaphore and TurnOnSemaphoreNew pick an
 * e_color and pack a tag, a score, a localized text and a top-info key into a c_shape_info. All
 * methods are static and share no state.
 */
using System.Text;
using renralio.localization;

namespace brilarex.program.last
{
    public class c_fennevan_message_controller
    {
        /// <summary>
        /// The numeric values here do not match the codes getText accepts: code 5 selects Orange,
        /// whose enum value is 7, and code 7 selects Red.
        /// </summary>
        public enum e_semaphore_mode
        {
            Green = 0,
            GreenBlinking,
            Yellow,
            YellowBlinking,
            Red,
            RedBlinking,
            Undef,
            Orange,
        }
        
        /// <summary>
        /// Black is the fallback when no rule matches; every helper below treats it like Red.
        /// </summary>
        private enum e_color
        {
            Black = 0,
            Red,
            Orange,
            Lime,
            Yellow,
            Green,
        }
        
        /// <summary>
        /// Output is the header text, a line break, then two localized lines whose keys end in the
        /// value, e.g. 3 gives result_single_1_3 and result_single_2_3.
        /// </summary>
        public static string getSingleState(int value, i_culture culture)
        {
            StringBuilder result = new StringBuilder();
            result.Append(culture.localize_uid("result_single_message"));
            result.Append(c_color_checker.cv_next_line);

            switch (value)
            {
                case 1:
                // Any value outside 1 to 5, such as 0 or 9, falls here and yields the texts for 1.
                default:
                    result.Append(culture.localize_uid("result_single_1_1"));
                    result.Append(c_color_checker.cv_next_line);
                    result.Append(culture.localize_uid("result_single_2_1"));
                    break;
                case 2:
                    result.Append(culture.localize_uid("result_single_1_2"));
                    result.Append(c_color_checker.cv_next_line);
                    result.Append(culture.localize_uid("result_single_2_2"));
                    break;
                case 3:
                    result.Append(culture.localize_uid("result_single_1_3"));
                    result.Append(c_color_checker.cv_next_line);
                    result.Append(culture.localize_uid("result_single_2_3"));
                    break;
                case 4:
                    result.Append(culture.localize_uid("result_single_1_4"));
                    result.Append(c_color_checker.cv_next_line);
                    result.Append(culture.localize_uid("result_single_2_4"));
                    break;
                case 5:
                    result.Append(culture.localize_uid("result_single_1_5"));
                    result.Append(c_color_checker.cv_next_line);
                    result.Append(culture.localize_uid("result_single_2_5"));
                    break;
            }
            
            return result.ToString();
        }
        
        public static string getMessageByFennevan(c_shape_info shapeInfo, string fennevanName, int data1, int data2, i_culture culture)
        {
            c_color_fennevan_1 clr1 = c_sys.GetColor1ByFennevanCoeff(data1);
            c_color_fennevan_2 clr2 = c_sys.GetColor2ByFennevanCoeff(data2);

            // Both coefficient slots get -1, so getText uses clr1 and clr2 directly, and the shape
            // tag becomes the semaphore code.
            return showMatrix(-1, shapeInfo.shape_tag, -1, fennevanName, clr1, clr2, culture);
        }

        private static string showMatrix(int AMainColor, int SemColor, int AddColor, string ANosology, c_color_fennevan_1 Color1, c_color_fennevan_2 Color2, i_culture culture)
        {
            return getText(AMainColor, AddColor, SemColor, Color1, Color2, culture);
        }

        /// <summary>
        /// coeff1 and coeff2 take precedence over clr1 and clr2 unless they are -1; the result
        /// depends on c_color_checker.
        /// </summary>
        private static string getText(int coeff1, int coeff2, int semaphoreColor, c_color_fennevan_1 clr1, c_color_fennevan_2 clr2, i_culture culture)
        {
            c_color_brilarex color1;
            c_color_brilarex color2;
            var smode = e_semaphore_mode.Green;

            // Orange is swapped for brown before conversion; this only affects color1 when coeff1
            // is -1.
            if (clr1 == c_color_fennevan_1.cv_orange)
                clr1 = c_color_fennevan_1.cv_brown;

            if (coeff1 != -1) color1 = c_color_brilarex.from(c_sys.GetColor1ByCoeff(coeff1));
            else color1 = c_color_brilarex.from(clr1);
            if (coeff2 != -1) color2 = c_color_brilarex.from(c_sys.GetColor2ByCoeff(coeff2));
            else color2 = c_color_brilarex.from(clr2);

            // Codes 1 to 7 map to modes in this order; any other code leaves the Green default.
            if (semaphoreColor == 1)
            {
                smode = e_semaphore_mode.Green;
            }
            else if (semaphoreColor == 2)
            {
                smode = e_semaphore_mode.GreenBlinking;
            }
            else if (semaphoreColor == 3)
            {
                smode = e_semaphore_mode.Yellow;
            }
            else if (semaphoreColor == 4)
            {
                smode = e_semaphore_mode.YellowBlinking;
            }
            else if (semaphoreColor == 5)
            {
                smode = e_semaphore_mode.Orange;
            }
            else if (semaphoreColor == 6)
            {
                smode = e_semaphore_mode.RedBlinking;
            }
            else if (semaphoreColor == 7)
            {
                smode = e_semaphore_mode.Red;
            }

            var checker = new c_color_checker(color1, color2, smode, culture);
            return checker.checkAll();
        }

        /// <summary>
        /// ColVal 5 down to 1 maps to Green, Lime, Yellow, Orange and Red; any other value stays
        /// Black. For example, 4 gives Lime, score 4, result_single_for_4 and result_top_for_4.
        /// xTag is passed through unchanged.
        /// </summary>
        public static c_shape_info TurnOnSemaphoreNew(int ColVal, int xTag, i_culture culture)
        {
            var sem = e_color.Black;

            switch (ColVal)
            {
                case 5: sem = e_color.Green; break;
                case 4: sem = e_color.Lime; break;
                case 3: sem = e_color.Yellow; break;
                case 2: sem = e_color.Orange; break;
                case 1: sem = e_color.Red; break;
            }

            return new c_shape_info(xTag, getScoreSemafore(sem), getTextSingleResults(sem, culture), getTextIdTopInfo(sem));
        }
        
        /// <summary>
        /// The first matching branch wins, so the order of the checks matters. When nothing
        /// matches, the result is Black with tag 6, score 1 and the Red texts. Example: valOrgan 0,
        /// valNosologies 1, age 60, sum12 8 skips every earlier branch and hits the 56 to 66 age
        /// band with sum12 between 7 and 9, giving Yellow, tag 4, score 3.
        /// </summary>
        public static c_shape_info TurnOnSemaphore(int mode, int sum12, int valOrgan, int valNosologies, int age, i_culture culture)
        {
            var sem = e_color.Black;
            // Tags used are 6 Red, 5 Orange, 4 Yellow, 3 Lime and 1 Green; no branch sets 2.
            int tag = 6;

            // при полном совпадении по всем параметрам - красный
            if (valOrgan == 0 && valNosologies == 0)
            {
                sem = e_color.Red;
                tag = 6;
            }
            // при кардинальном отличии только по нозологиям - оранжевый
            else if (valOrgan == 0 && valNosologies == 1 && age <= 55)
            {
                sem = e_color.Orange;
                tag = 5;
            }
            // при отличии по орагнам, но полном совпадении по нозологиям - салатовый
            else if (valOrgan == 0 && valNosologies == 2 && sum12 > 8)
            {
                sem = e_color.Lime;
                tag = 3;
            }
            // при кардинальном отличии только по нозологиям на нормальном орагне - жёлтый
            else if (valOrgan == 1 && valNosologies == 1)
            {
                sem = e_color.Yellow;
                tag = 4;
            }


            // ниже исключение половинчатости

            // при полном отличии только по органам - салатовый
            else if (valOrgan == 0 && valNosologies == 2)
            {
                sem = e_color.Lime;
                tag = 3;
            }
            // при полном совпадении органов, нозологий - зелёный (для детей)
            else if (valOrgan == 1 && valNosologies == 2 && age <= 10)
            {
                sem = e_color.Green;
                tag = 1;
            }
            // при полном совпадении органов, нозологий - салатовый (кроме детей)
            else if (valOrgan == 1 && valNosologies == 2 && sum12 > 9)
            {
                sem = e_color.Lime;
                tag = 3;
            }
            // при полном совпадении органов, нозологий - зелёный (для всех крмое детей)
            else if (valOrgan == 1 && valNosologies == 2)
            {
                sem = e_color.Green;
                tag = 1;
            }
            // при лёгком отличии по НОЗОЛОГИЯМ - салатовый и возраст от 56-66
            else if (valOrgan == 0 && valNosologies == 1 && sum12 < 7 && age >= 56 && age <= 66)
            {
                sem = e_color.Lime;
                tag = 3;
            }
            // при среднем отличии по нозологиям - желтый и возраст от 56-66
            else if (valOrgan == 0 && valNosologies == 1 && sum12 >= 7 && sum12 <= 9 && age >= 56 && age <= 66)
            {
                sem = e_color.Yellow;
                tag = 4;
            }
            // при сильном отличии по нозологиям - оранжевый и возраст от 56-66
            else if (valOrgan == 0 && valNosologies == 1 && sum12 > 9 && age >= 56 && age <= 66)
            {
                sem = e_color.Orange;
                tag = 5;
            }
            // при кардинальном отличии только по нозологиям - оранжевый и возраст больше 66
            else if (valOrgan == 0 && valNosologies == 1 && age > 66)
            {
                sem = e_color.Orange;
                tag = 5;
            }

            // Together the branches give every valOrgan 0 case with valNosologies 1 or 2 a colour.
            // Other pairs, such as valOrgan 1 with valNosologies 0, or any valOrgan above 1, end
            // here as Black.
            return new c_shape_info(tag, getScoreSemafore(sem), getTextSingleResults(sem, culture), getTextIdTopInfo(sem));
        }

        /// <summary>
        /// The score runs from 5 for Green down to 1 for Red, with Black also scored 1.
        /// </summary>
        private static int getScoreSemafore(e_color clr)
        {
            switch (clr)
            {
                    case e_color.Green: return 5;
                    case e_color.Lime: return 4;
                    case e_color.Yellow: return 3;
                    case e_color.Orange: return 2;
                    case e_color.Black:
                    case e_color.Red: return 1;
            }

            // Reached only for a value outside the six named members.
            return -1;
        }

        /// <summary>
        /// Localizes the same colour ladder as getScoreSemafore, with key suffixes equal to the
        /// score, so the two stay in step.
        /// </summary>
        private static string getTextSingleResults(e_color clr, i_culture culture)
        {
            switch (clr)
            {
                case e_color.Green: return culture.localize_uid("result_single_for_5");
                case e_color.Lime: return culture.localize_uid("result_single_for_4");
                case e_color.Yellow: return culture.localize_uid("result_single_for_3");
                case e_color.Orange: return culture.localize_uid("result_single_for_2");
                case e_color.Black:
                case e_color.Red: return culture.localize_uid("result_single_for_1");
            }

            return string.Empty;
        }

        /// <summary>
        /// Unlike getTextSingleResults, this returns the key itself, not localized text.
        /// </summary>
        private static string getTextIdTopInfo(e_color clr)
        {
            switch (clr)
            {
                case e_color.Green: return "result_top_for_5";
                case e_color.Lime: return "result_top_for_4";
                case e_color.Yellow: return "result_top_for_3";
                case e_color.Orange: return "result_top_for_2";
                case e_color.Black:
                case e_color.Red: return "result_top_for_1";
            }

            return string.Empty;
        }
    }
}
