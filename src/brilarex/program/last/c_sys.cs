/*
 * Builds one patient's table of nosology records from the static catalogue and computes every
 * record's coefficient from the measurements while the object is constructed. It then turns those
 * coefficients into colour codes, either as a string table (FillMatrix) or as a c_client_data_set
 * (GetCoeffs). GetAdditionalData must run before GetCoeffs. It reads the five semaphore records
 * through GetSemaphore, packs byte snapshots of all records, and stores the two-byte result of
 * calc_data in _extra_data. GetCoeffs returns null while that field is still null. Parent and
 * child records are linked by parent_id, and the aggregation helpers fold a parent's children into
 * one value. All methods share _nosologies, _meases, _mode, _sex, _age and the per-row flag
 * _show_exp_column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using brilarex.hardware;
using Microsoft.Win32;
using System.Threading;

namespace brilarex.program.last
{
    /// <summary>
    /// One patient's evaluation: the constructor fixes sex, age, mode and measurements, fills
    /// _nosologies and runs the frequency calculation, so coefficients are ready as soon as the
    /// object exists.
    /// </summary>
    public class c_sys
    {
    /// <summary>
    /// Byte inputs for calc_data, filled by GetAdditionalData: c1 and c2 are GetSemaphore colour
    /// codes (1..7), k1c1..k1c4 all hold one semaphore code and k2c1..k2c4 another, Sex is 0 for a
    /// man and 1 otherwise, and Age is the patient's age cast to byte.
    /// </summary>
    public struct s_func_parms
{
        public byte c1 ;
	//доп параметр защиты(i1 по term)
        public byte c2 ;
	//доп параметр защиты(i2 по term)
        public byte k1c1 ;
	//доп параметр защиты(i1 по cor)
        public byte k1c2 ;
	//доп параметр защиты(i2 по cor)
        public byte k1c3 ;
	//доп параметр защиты(i3 по cor)
        public byte k1c4 ;
	//доп параметр защиты(i4 по cor)
        public byte k2c1 ;
	//доп параметр защиты(i1 по pin)
        public byte k2c2 ;
	//доп параметр защиты(i2 по pin)
        public byte k2c3 ;
	//доп параметр защиты(i3 по pin)
        public byte k2c4 ;
	//доп параметр защиты(i4 по pin)
        public byte Sex ;
              public byte Age ;
	//пол пациента
              //возраст пациента
    } ;
    /// <summary>
    /// Byte snapshot of one catalogue slot for calc_data. Slot j here matches _nosologies[j]. Null
    /// slots are stored as all zeros, and Sex uses 2 for both sexes, 0 for man and 1 for woman.
    /// </summary>
    public  struct s_func_data
{ 
                 public byte Id ;
                 public byte Age ;
                 public byte Sex ;
                 public byte ParentId ;
                 /// <summary>
                 /// 1 when CheckAgeCondition accepted the record, else 0; calc_data only counts
                 /// records with 1 here.
                 /// </summary>
                 public byte AgeCondition;
		/// <summary>
		/// Aggregate coefficient of the record's children at index 0. The -1 that
		/// GetAggregateCoeffByNosolId returns for a record without children becomes 255 under C#'s
		/// default unchecked cast, and func_calc puts 255 in code 1.
		/// </summary>
		public byte Koef ;
    } ;

        /// <summary>
        /// Per-row flag, reset for each row in FillMatrix and GetCoeffs. It is set when the first
        /// three partial coefficients form a peak or a valley around the second one, and it then
        /// lowers the main colour code by one.
        /// </summary>
        protected bool _show_exp_column;
    /// <summary>
    /// Name keys for the catalogue. Child entries get cv_risk glued in front of the same key, so
    /// heads and their risk children share one key.
    /// </summary>
    public static readonly string[] cv_nosologies_list = new string[] {
        "nosology_name_immune_system",
        "nosology_name_cardiovascular_system",
        "nosology_name_cervical_spine",
        "nosology_name_thoracic_spine",
        "nosology_name_lumbar spine",
        "nosology_name_bronchi",
        "nosology_name_lungs",
        "nosology_name_liver",
        "nosology_name_stomach",
        "nosology_name_colon",
        "nosology_name_pancreas",
        "nosology_name_thyroid",
        "nosology_name_adrenals",
        "nosology_name_kidneys",
        "nosology_name_bladder",
        "nosology_name_prostate",
        "nosology_name_uterus",
        "nosology_name_fallopian tubes",
        "nosology_name_stress_on_bodys",
        "nosology_name_signs_of_fatigue",
        "nosology_name_signs_of_nervousness",
        };

         public static readonly int[] cv_nosologies_indexes = new int[] { 0, 3, 10, 13, 17, 23, 26, 28, 32, 34, 38, 44, 47, 49, 53, 56, 59, 65, 68, 69, 70 }; 

        /// <summary>
        /// Prefix concatenated directly, with no separator, in front of a name key for every child
        /// (risk) entry of the catalogue.
        /// </summary>
        protected static readonly string cv_risk = "Риск";

    /// <summary>
    /// Static catalogue; array position is the slot index used by _nosologies, s_func_data and the
    /// data set rows. The last constructor argument is 0 for group heads and equals the head's id
    /// for the entries listed below it, which is how GetNosologyByParent finds children. The two
    /// null slots stay null in _nosologies, and every loop checks for them.
    /// </summary>
    public static c_nosology_info[] cv_nosologies = new c_nosology_info[]{
	//immun+sn+th+ns Иммунная система     
	new c_nosology_info( 1,cv_nosologies_list[0], c_pribor.cv_freq_ar55, c_sex.cv_all,  0, 150, 0), 
    	new c_nosology_info( 2,cv_risk + cv_nosologies_list[0], c_pribor.cv_freq_ar56, c_sex.cv_all,  0, 150, 1),
    	new c_nosology_info( 3,cv_risk + cv_nosologies_list[0], c_pribor.cv_freq_ar57, c_sex.cv_all,  9, 150, 1),
                 	
	//sysd+s1 Сердечно сосудистая система
    	new c_nosology_info( 4,cv_nosologies_list[1], c_pribor.cv_freq_ar10, c_sex.cv_all,  3, 150, 0), 
    	new c_nosology_info( 5,cv_risk + cv_nosologies_list[1], c_pribor.cv_freq_ar11, c_sex.cv_all,  12, 150, 4),
    	new c_nosology_info( 6,cv_risk + cv_nosologies_list[1], c_pribor.cv_freq_ar12, c_sex.cv_all,  10, 150, 4),
    	new c_nosology_info( 7,cv_risk + cv_nosologies_list[1], c_pribor.cv_freq_ar13, c_sex.cv_all,  3, 150, 4),
    	new c_nosology_info( 8,cv_risk + cv_nosologies_list[1], c_pribor.cv_freq_ar14, c_sex.cv_all,  35, 150, 4),
    	new c_nosology_info( 9,cv_risk + cv_nosologies_list[1], c_pribor.cv_freq_ar15, c_sex.cv_all,  50, 150, 4),
    	new c_nosology_info( 10,cv_risk + cv_nosologies_list[1], c_pribor.cv_freq_ar4, c_sex.cv_all,  20, 150, 4),
    	    	
	//cs+th1 Шейный отдел   
	new c_nosology_info( 11,cv_nosologies_list[2], c_pribor.cv_freq_ar24, c_sex.cv_all,  19, 150, 0),
    	new c_nosology_info( 12,cv_risk + cv_nosologies_list[2], c_pribor.cv_freq_ar25, c_sex.cv_all,  19, 150, 11),
    	new c_nosology_info( 13,cv_risk + cv_nosologies_list[2], c_pribor.cv_freq_ar26, c_sex.cv_all,  30, 150, 11),
    	    
	//thor+th1 Грудной отдел             	
	new c_nosology_info( 14,cv_nosologies_list[3], c_pribor.cv_freq_ar20, c_sex.cv_all,  10, 150, 0), 
    	new c_nosology_info( 15,cv_risk + cv_nosologies_list[3], c_pribor.cv_freq_ar21, c_sex.cv_all,  30, 150, 14),
    	new c_nosology_info( 16,cv_risk + cv_nosologies_list[3], c_pribor.cv_freq_ar22, c_sex.cv_all,  25, 150, 14),
    	new c_nosology_info( 17,cv_risk + cv_nosologies_list[3], c_pribor.cv_freq_ar23, c_sex.cv_all,  10, 150, 14),
    	    
	//lumb+th1 Поясничный отдел   
	new c_nosology_info( 18,cv_nosologies_list[4], c_pribor.cv_freq_ar27, c_sex.cv_all,  10, 150, 0), 
    	new c_nosology_info( 19,cv_risk + cv_nosologies_list[4], c_pribor.cv_freq_ar53, c_sex.cv_all,  19, 150, 18),
    	new c_nosology_info( 20,cv_risk + cv_nosologies_list[4], c_pribor.cv_freq_ar58, c_sex.cv_all,  30, 150, 18),
    	new c_nosology_info( 21,cv_risk + cv_nosologies_list[4], c_pribor.cv_freq_ar59, c_sex.cv_all,  25, 150, 18),
    	new c_nosology_info( 22,cv_risk + cv_nosologies_list[4], c_pribor.cv_freq_ar60, c_sex.cv_all,  10, 150, 18),
    	new c_nosology_info( 23,cv_risk + cv_nosologies_list[4], c_pribor.cv_freq_ar28, c_sex.cv_all,  19, 150, 18),
    	    
	//bron+lu Бронхи   
	new c_nosology_info( 24,cv_nosologies_list[5], c_pribor.cv_freq_ar36, c_sex.cv_all,  2, 150, 0), 
    	new c_nosology_info( 25,cv_risk + cv_nosologies_list[5], c_pribor.cv_freq_ar37, c_sex.cv_all,  3, 150, 24),
    	new c_nosology_info( 26,cv_risk + cv_nosologies_list[5], c_pribor.cv_freq_ar38, c_sex.cv_all,  2, 150, 24),
    	    
	//luA+resp Легкие
	new c_nosology_info( 27,cv_nosologies_list[6], c_pribor.cv_freq_ar39, c_sex.cv_all,  0, 150,0), 
    	new c_nosology_info( 28,cv_risk + cv_nosologies_list[6], c_pribor.cv_freq_ar40, c_sex.cv_all,  0, 150, 27),
    	    
	//licv+li Печень
	new c_nosology_info( 29,cv_nosologies_list[7], c_pribor.cv_freq_ar7, c_sex.cv_all,  0, 150, 0), 
    	new c_nosology_info( 30,cv_risk + cv_nosologies_list[7], c_pribor.cv_freq_ar8, c_sex.cv_all,  0, 150, 29),
    	new c_nosology_info( 31,cv_risk + cv_nosologies_list[7], c_pribor.cv_freq_ar9, c_sex.cv_all,  12, 150, 29),
    	new c_nosology_info( 32,cv_risk + cv_nosologies_list[7], c_pribor.cv_freq_ar54, c_sex.cv_all,  0, 150, 29),
    	    
	//ves+st Желудок     
	new c_nosology_info( 33,cv_nosologies_list[8], c_pribor.cv_freq_ar5, c_sex.cv_all,  14, 150, 0), 
    	new c_nosology_info( 34,cv_risk + cv_nosologies_list[8], c_pribor.cv_freq_ar6, c_sex.cv_all,  14, 150, 33),
    	    
	//vok+co Ободочная кишка
	new c_nosology_info( 35,cv_nosologies_list[9], c_pribor.cv_freq_ar65, c_sex.cv_all,  0, 150, 0), 
    	new c_nosology_info( 36,cv_risk + cv_nosologies_list[9], c_pribor.cv_freq_ar66, c_sex.cv_all,  0, 150, 35),
    	new c_nosology_info( 37,cv_risk + cv_nosologies_list[9], c_pribor.cv_freq_ar67, c_sex.cv_all,  3, 150, 35),
    	new c_nosology_info( 38,cv_risk + cv_nosologies_list[9], c_pribor.cv_freq_ar68, c_sex.cv_all,  4, 150, 35),
    	    
	//panc+pa  Поджелудочная
	new c_nosology_info( 39,cv_nosologies_list[10], c_pribor.cv_freq_ar30, c_sex.cv_all,  4, 150, 0), 
    	new c_nosology_info( 40,cv_risk + cv_nosologies_list[10], c_pribor.cv_freq_ar31, c_sex.cv_all,  4, 150, 39),
    	new c_nosology_info( 41,cv_risk + cv_nosologies_list[10], c_pribor.cv_freq_ar32, c_sex.cv_all,  7, 150, 39),
    	new c_nosology_info( 42,cv_risk + cv_nosologies_list[10], c_pribor.cv_freq_ar33, c_sex.cv_all,  30, 150, 39),
    	    
	//tire+th Щитовидная железа
	null,null, 
    	
	//supr+sr Надпочечники
	new c_nosology_info( 45,cv_nosologies_list[11], c_pribor.cv_freq_ar62, c_sex.cv_all,  5, 150, 0), 
    	new c_nosology_info( 46,cv_risk + cv_nosologies_list[11], c_pribor.cv_freq_ar63, c_sex.cv_all,  12, 150, 45),
    	new c_nosology_info( 47,cv_risk + cv_nosologies_list[11], c_pribor.cv_freq_ar64, c_sex.cv_all,  5, 150, 45),
    	    
	//kidn+ki Почки
	new c_nosology_info( 48,cv_nosologies_list[12], c_pribor.cv_freq_ar72, c_sex.cv_all,  0, 150, 0), 
    	new c_nosology_info( 49,cv_risk + cv_nosologies_list[12], c_pribor.cv_freq_ar73, c_sex.cv_all,  0, 150, 48),
    	
	//mo+me Мочевой пузырь    
new c_nosology_info( 50,cv_nosologies_list[13], c_pribor.cv_freq_ar0, c_sex.cv_all,  0, 150, 0), 
    	new c_nosology_info( 51,cv_risk + cv_nosologies_list[13], c_pribor.cv_freq_ar1, c_sex.cv_all,  5, 150, 50), 
    	new c_nosology_info( 52,cv_risk + cv_nosologies_list[13], c_pribor.cv_freq_ar2, c_sex.cv_all,  0, 150, 50),
    	new c_nosology_info( 53,cv_risk + cv_nosologies_list[13], c_pribor.cv_freq_ar3, c_sex.cv_all,  18, 150, 50),
    	    
	//prs+pr Простата
	new c_nosology_info( 54,cv_nosologies_list[14], c_pribor.cv_freq_ar69, c_sex.cv_all,  1, 150, 0), 
    	new c_nosology_info( 55,cv_risk + cv_nosologies_list[14], c_pribor.cv_freq_ar70, c_sex.cv_all,  1, 150, 54),
    	new c_nosology_info( 56,cv_risk + cv_nosologies_list[14], c_pribor.cv_freq_ar71, c_sex.cv_all,  3, 150, 54),
    	    
	//pls+pl Предстательная железа
	new c_nosology_info( 57,cv_nosologies_list[15], c_pribor.cv_freq_ar41, c_sex.cv_man,  19, 150, 0),
    	new c_nosology_info( 58,cv_risk + cv_nosologies_list[15], c_pribor.cv_freq_ar42, c_sex.cv_man,  19, 150, 57),
    	new c_nosology_info( 59,cv_risk + cv_nosologies_list[15], c_pribor.cv_freq_ar43, c_sex.cv_man,  25, 150, 57),
    	    
	//yai+yi Яичники 1 2
	new c_nosology_info( 60,cv_nosologies_list[16], c_pribor.cv_freq_ar44, c_sex.cv_woman,  13, 150, 0),
    	new c_nosology_info( 61,cv_risk + cv_nosologies_list[16], c_pribor.cv_freq_ar45, c_sex.cv_woman,  14, 150, 60),
    	new c_nosology_info( 62,cv_risk + cv_nosologies_list[16], c_pribor.cv_freq_ar46, c_sex.cv_woman,  14, 150, 60),
    	new c_nosology_info( 63,cv_risk + cv_nosologies_list[16], c_pribor.cv_freq_ar47, c_sex.cv_woman,  19, 150, 60),
    	new c_nosology_info( 64,cv_risk + cv_nosologies_list[16], c_pribor.cv_freq_ar48, c_sex.cv_woman,  19, 150, 60), 
    	new c_nosology_info( 65,cv_risk + cv_nosologies_list[16], c_pribor.cv_freq_ar52, c_sex.cv_woman,  13, 150, 60),
    	    
	//mol+ml Молочные железы 1
	new c_nosology_info( 66,cv_nosologies_list[17], c_pribor.cv_freq_ar49, c_sex.cv_woman,  11, 150, 0),
    	new c_nosology_info( 67,cv_risk + cv_nosologies_list[17], c_pribor.cv_freq_ar50, c_sex.cv_woman,  11, 150, 66),
    	new c_nosology_info( 68,cv_risk + cv_nosologies_list[17], c_pribor.cv_freq_ar51, c_sex.cv_woman,  19, 150, 66),
    	
	//us Усвоение
	new c_nosology_info( 71,cv_nosologies_list[18], c_pribor.cv_freq_ar75, c_sex.cv_all,  3, 150, 0),
	new c_nosology_info( 72,cv_nosologies_list[19], c_pribor.cv_freq_ar77, c_sex.cv_all,  10, 150, 0),
	new c_nosology_info( 73,cv_nosologies_list[20], c_pribor.cv_freq_ar78, c_sex.cv_all,  7, 150, 0),

                	//semaphore         
    
	new c_nosology_info(c_pribor.cv_semaphore_nosology_id ,"Semaphore", c_pribor.cv_freq_arSemaphore, c_sex.cv_all,  0, 150, 0),
	new c_nosology_info(c_pribor.cv_semaphore_nosology_id_rel ,"Semaphore1", c_pribor.cv_freq_arSemaphore, c_sex.cv_all,  0, 150, 0),
        new c_nosology_info(c_pribor.cv_semaphore_nosology_id_rel_cor ,"Semaphore2", c_pribor.cv_freq_arSemaphore, c_sex.cv_all,  0, 150, 0),
        new c_nosology_info(c_pribor.cv_semaphore_nosology_id_0001 ,"Semaphore3", c_pribor.cv_freq_arSemaphore, c_sex.cv_all,  0, 150, 0),
	new c_nosology_info(c_pribor.cv_semaphore_nosology_id_0002 ,"Semaphore4", c_pribor.cv_freq_arSemaphore, c_sex.cv_all,  0, 150, 0),
	};
        protected c_sex _sex;
        public c_sex sex { get { return _sex; } }
        protected int _age;
        public int age { get { return _age; } }

        /// <summary>
        /// One entry per measurement. CalculateNosFreqs pairs _meases[i] with files[i] when
        /// logging, and GetSemaphore averages point.phis over all of them.
        /// </summary>
        protected c_meas[] _meases;
	/// <summary>
	/// Null until GetAdditionalData runs; afterwards holds [k, n] from calc_data. GetCoeffs adds k
	/// to the main colour code and n to the secondary one.
	/// </summary>
	public byte[] _extra_data=null;
        protected i_mode _mode;
        /// <summary>
        /// Parallel to cv_nosologies, index for index, including the null slots.
        /// </summary>
        protected c_nosology[] _nosologies;
        /// <summary>
        /// Order matters: the fields are stored and _nosologies is built before CalculateNosFreqs,
        /// which reads _meases, _mode and every record.
        /// </summary>
        public c_sys(c_meas[] meases, i_mode mode, c_sex sex, int age, bool log, brilarex.ui.c_testmode prop, string[] files)
        {
            _meases = meases;
            _mode = mode;
            _sex = sex;
            _age = age;
            // The copy keeps the catalogue length and its nulls, so slot numbers stay aligned with
            // cv_nosologies and with the rows of later outputs.
            _nosologies = new c_nosology[cv_nosologies.Length];
            for (int i = 0; i < cv_nosologies.Length; i++)
                if (cv_nosologies[i] != null)
                    _nosologies[i] = new c_nosology(cv_nosologies[i]);
                else
                    _nosologies[i] = null;
            // Runs once per object. Coefficients are not recalculated later, so a change to
            // measurements or mode needs a new c_sys.
            CalculateNosFreqs(log, prop, files);
        }
        public c_nosology[] nosologies { get { return _nosologies; } }
        	
	   /// <summary>
	   /// Collects the inputs for calc_data and stores its two-byte result in _extra_data, which
	   /// GetCoeffs requires. The four semaphore codes come from GetSemaphore with Koeff 1000, so
	   /// each uses its own stored coefficient.
	   /// </summary>
	   public void GetAdditionalData(i_device device) { 
s_func_parms parms ;
    s_func_data[] data = new s_func_data [_nosologies.Length];
   // 1000 is the value GetSemaphore treats as "use the semaphore record's own coefficient" instead
   // of an override.
   parms.c1 = GetSemaphore(c_pribor.cv_semaphore_nosology_id_rel, 1000);
      parms.c2 = GetSemaphore(c_pribor.cv_semaphore_nosology_id_rel_cor, 1000);
      byte k1 = GetSemaphore(c_pribor.cv_semaphore_nosology_id_0001,1000);
 byte k2 = GetSemaphore(c_pribor.cv_semaphore_nosology_id_0002,1000);
    // Each k1 slot gets the same code, and the k2 slots below likewise share k2.
    parms.k1c1 = k1; 
    parms.k1c2 = k1; 
    parms.k1c3 = k1; 
    parms.k1c4 = k1; 
    parms.k2c1 = k2;
    parms.k2c2 = k2;
    parms.k2c3 = k2;
    parms.k2c4 = k2;
    // Any sex object that is not a man is encoded as 1, matching the woman code used in
    // s_func_data.Sex.
    parms.Sex = (byte)(_sex.is_man ? 0 : 1);
    // The byte cast keeps only the low 8 bits, so calc_data's age thresholds (10, 49, 56) assume
    // an age below 256.
    parms.Age = (byte)_age;

    for (int j = 0; j < _nosologies.Length; j++)
    {
      if(_nosologies[j] != null)
      {
          data[j].Id = (byte)_nosologies[j].info.id;
          data[j].Age = (byte)_nosologies[j].info.till_age;
	  // Sex becomes 2 for records valid for both sexes, otherwise 0 for man and 1 for woman;
	  // calc_data accepts 2 for any patient.
	  data[j].Sex = (byte)(_nosologies[j].info.sex.is_all ? 2 : (_nosologies[j].info.sex.is_man ? 0 : 1));
          data[j].ParentId = (byte)_nosologies[j].info.parent_id;
          
	  // The age test is done here, with _mode and _age at hand, because calc_data only sees the
	  // byte flag.
	  data[j].AgeCondition = (byte)(CheckAgeCondition(_nosologies[j]) == true ? 1 : 0);
          //calculate koeff
          data[j].Koef = (byte)GetAggregateCoeffByNosolId(_nosologies[j].info.id, 0);
         
      }
      else
      {
          // Null slots get zeros; AgeCondition 0 keeps them out of calc_data's counts.
          data[j].Id = 0;
          data[j].Age = 0;
          data[j].Sex = 0;
          data[j].ParentId = 0;
          data[j].AgeCondition = 0;
          data[j].Koef = 0;
      }
    }
	// Replaces any earlier result, so calling this again recomputes from the current coefficients.
	_extra_data = calc_data(parms, data);
        }       

        /// <summary>
        /// Returns a colour code 1..7 for a semaphore record, adjusted by the averaged pulse phase.
        /// The base coefficient is the record's own when Koeff is 1000, otherwise Koeff itself. It
        /// is banded by GetColor, shifted by a table of offsets chosen by colour and phase band,
        /// and banded again. Example: coefficient 20 is colour 1; with phase band 6 it gains 12 + 5
        /// = 37, which is colour 2.
        /// </summary>
        public byte GetSemaphore(int semaphoreId, int Koeff) {
            int color;
            double coeff;
            // The id must exist among the non-null records: GetNosologyById returns null
            // otherwise, and reading .coeff on the next line then throws.
            c_nosology semaphore_nosology = GetNosologyById(semaphoreId); //выбор семафорной болезни

            double cgfk = semaphore_nosology.coeff;
            if (Koeff == 1000) {
                color = GetColor(cgfk);
                coeff = cgfk;
            } else {
                color = GetColor(Koeff); //подсчет цвета
                coeff = Koeff;
            }
            // Sums point.phis over all measurements and then averages with integer truncation.
            // Example: phis 40, 45 and 47 sum to 132 and give 44.
            int jj = 0;
            for (int j = 0; j < _meases.Length; j++) { //расчет сфигмометрических индексов
                jj += _meases[j].point.phis;
            }
            jj = (int) (jj / ((double) _meases.Length));
            // Ratio to 47 picks the phase band; an average of 47 gives 1.0, the norm band of
            // GetJinJan.
            int sr_phis = GetJinJan(jj / 47.0); //определение жэин/жан

            // Each colour row adds a phase-dependent offset and then a per-colour constant: +5 for
            // colour 1, +3 for 2, 0 for 3, -2 for 4, none at all for 5, -3 for 6 and -5 for 7.
            // Lighter colours are pushed up and darker ones down.
            if (color == 1) { //подсчет семафорного регулятора
                if (sr_phis == 1) {
                    coeff += 0;
                } else if (sr_phis == 2) { 
                    coeff += 2;
                } else if (sr_phis == 3) {
                    coeff += 5;
                } else if (sr_phis == 4) {
                    coeff += 3;
                } else if (sr_phis == 5) {
                    coeff += 8;
                } else if (sr_phis == 6) {
                    coeff += 12;
                } else if (sr_phis == 7) {
                    coeff += 10;
                }
                // Applied after the phase offset whatever the band, so a colour-1 coefficient
                // rises by at least 5.
                coeff += 5;
            } else if (color == 2) {
                if (sr_phis == 1) {
                    coeff += -2;
                } else if (sr_phis == 2) { 
                    coeff += 0;
                } else if (sr_phis == 3) {
                    coeff += 3;
                } else if (sr_phis == 4) {
                    coeff += 2;
                } else if (sr_phis == 5) {
                    coeff += 5;
                } else if (sr_phis == 6) {
                    coeff += 10;
                } else if (sr_phis == 7) {
                    coeff += 8;
                }
                coeff += 3;
            } else if (color == 3) {
                if (sr_phis == 1) {
                    coeff += -5;
                } else if (sr_phis == 2) { 
                    coeff += -2;
                } else if (sr_phis == 3) {
                    coeff += 2;
                } else if (sr_phis == 4) {
                    coeff += 0;
                } else if (sr_phis == 5) {
                    coeff += 5;
                } else if (sr_phis == 6) {
                    coeff += 8;
                } else if (sr_phis == 7) {
                    coeff += 5;
                }
            } else if (color == 4) {
                if (sr_phis == 1) {
                    coeff += -8;
                } else if (sr_phis == 2) { 
                    coeff += -5;
                } else if (sr_phis == 3) {
                    coeff += 0;
                } else if (sr_phis == 4) {
                    coeff += -2;
                } else if (sr_phis == 5) {
                    coeff += 2;
                } else if (sr_phis == 6) {
                    coeff += 5;
                } else if (sr_phis == 7) {
                    coeff += 3;
                }
                coeff -= 2;
            } else if (color == 5) {
            } else if (color == 6) {
                if (sr_phis == 1) {
                    coeff += -10;
                } else if (sr_phis == 2) { 
                    coeff += -8;
                } else if (sr_phis == 3) {
                    coeff += -2;
                } else if (sr_phis == 4) {
                    coeff += -5;
                } else if (sr_phis == 5) {
                    coeff += 0;
                } else if (sr_phis == 6) {
                    coeff += 3;
                } else if (sr_phis == 7) {
                    coeff += 2;
                }
                    coeff -= 3;
            } else if (color == 7) {
                if (sr_phis == 1) {
                    coeff += -12;
                } else if (sr_phis == 2) { 
                    coeff += -10;
                } else if (sr_phis == 3) {
                    coeff += -5;
                } else if (sr_phis == 4) {
                    coeff += -8;
                } else if (sr_phis == 5) {
                    coeff += -2;
                } else if (sr_phis == 6) {
                    coeff += 2;
                } else if (sr_phis == 7) {
                    coeff += 0;
                }
                coeff -= 5;
            }
            // The adjusted value is banded again by GetColor. Anything below 14 or above 80 lands
            // in 7, so the byte is 1..7.
            return (byte)GetColor(coeff);       
        }

        /// <summary>
        /// Builds a string table with rows starting at index 2. Rows are written only for head
        /// records (parent_id 0) that match the patient's sex and age and whose id is in the
        /// nosologies list. Columns: 0 name, 1 integer coefficient, 2 colour code with a bracketed
        /// value, 3 code (the psych variant when psych is set), 4 aggregate of the children's whole
        /// coefficients, 5 and 6 the chosen child aggregate capped at 99, 7 the raw partial string
        /// when not psych.
        /// </summary>
        public string[,] FillMatrix(int[] nosologies, bool psych) //расширенная заполнялка таблицы
        {
            // One spare row beyond the record count. Rows 0 and 1 are never written and stay null,
            // as do the rows after the last one written.
            string[,] matrix = new string[_nosologies.Length + 1, 8]; //заполнялка матриц нозологий
            _show_exp_column = false;
            int st = 2;
            List<string> data = null;
            for (int i = 0; i < _nosologies.Length; i++) {
                if (_nosologies[i] != null)
                {
                    // Same filter as GetCoeffs; note the sex test compares c_sex objects by ==,
                    // with is_all as the alternative.
                    if ((_nosologies[i].info.sex == _sex || _nosologies[i].info.sex.is_all) && CheckAgeCondition(_nosologies[i]) && _nosologies[i].info.parent_id == 0 && ExistsInNosologies(nosologies, _nosologies[i].info.id)) {
                        matrix[st, 0] = _nosologies[i].info.name == null ? "" : _nosologies[i].info.name;
                        matrix[st, 1] = ((int)_nosologies[i].coeff).ToString();
                        // Index -1 makes the aggregate use each child's whole coefficient instead
                        // of one partial value.
                        matrix[st, 4] = GetAggregateCoeffByNosolId(_nosologies[i].info.id,-1).ToString();

                        string partial_coeff = _nosologies[i].partial_coeff;
                        // partial_coeff is a comma-separated list of integers. Empty pieces are
                        // dropped, and every later int.Parse throws on a piece that is not an
                        // integer.
                        data = new List<string>(partial_coeff.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                        int[] supp_code = new int[data.Count];
                     
                        int[] supp_color_code = new int[data.Count];
                        int[] supp_coeff = new int[data.Count];

                        _show_exp_column = false;
                        // Example: partial values 40, 60, 45 have the middle above both
                        // neighbours, a peak, so the flag is set; 40, 45, 60 leave it false.
                        if (data.Count >= 3)
                        {
                            if (((int.Parse(data[0]) > int.Parse(data[1])) && (int.Parse(data[2]) > int.Parse(data[1]))) || ((int.Parse(data[0]) < int.Parse(data[1])) && (int.Parse(data[2]) < int.Parse(data[1]))))
                            {
                                //показать доп колонку
                                _show_exp_column = true;
                            }
                        }
                        for (int j = 0; j < data.Count; j++)
                        {
                            // A stored 100 is rewritten as "99" in the list itself, so test1 and
                            // the psych text below show 99.
                            if (int.Parse(data[j]) == 100)
                            { 
                                data[j] = "99";
                            }
                            // Partial value to colour to code. Example: 60 is lime, code 4; 0 is
                            // orange, code 2.
                            c_color_fennevan_1 supp_color = GetColor1ByCoeff(int.Parse(data[j]));
                            supp_code[j] = GetCode1ByColor(supp_color);
                            // Aggregate of the children's j-th partial coefficients, so supp_coeff
                            // has one entry per partial value of this head.
                            supp_coeff[j] = GetAggregateCoeffByNosolId(_nosologies[i].info.id, j); 

                        }

                        if (_show_exp_column) {
                            // Peak or valley: the code from the head's coefficient minus one, with
                            // the middle partial value in brackets. Example: coefficient 45 gives
                            // green 5, so "4(60)".
                            int k = GetCode1ByColor(GetColor1ByCoeff((int)_nosologies[i].coeff)) - 1;
                            string brack = "(" + data[1] + ")";
                            matrix[st,2] = k + brack;
                        } else {
                            int k = GetCode1ByColor(GetColor1ByCoeff((int)_nosologies[i].coeff));
                            string brack = "(" + matrix[st,1] + ")";
                            matrix[st,2] = k + brack;
                        }
                        // Column 3 mirrors column 2 unless the psych block below overwrites both.
                        matrix[st,3] = matrix[st,2];

                        // Secondary colour code for each child aggregate, using the
                        // GetColor2ByCoeff bands.
                        for (int j = 0; j < supp_color_code.Length; j++) {
                            c_color_fennevan_2 color = GetColor2ByCoeff(supp_coeff[j]);
                            supp_color_code[j] = GetCode2ByColor(color);
                        }
                        // Lowest partial code wins; on a tie the larger raw partial value is kept.
                        // data[0] needs at least one partial value in the list.
                        int min_code1 = supp_code[0];
                        int test1 = int.Parse(data[0]);
                        for (int j = 1; j < supp_code.Length; j++)
                        {
                            if (supp_code[j] < min_code1)
                            {

                                min_code1 = supp_code[j];
                                test1 = int.Parse(data[j]);
                            }
                            else if (supp_code[j] == min_code1)
                            {
                                min_code1 = supp_code[j];

                                if (test1 < int.Parse(data[j]))
                                {
                                    test1 = int.Parse(data[j]);
                                }
                            }
                        }
                        // Psych rows show the lowest partial code with its value. Column 3 is that
                        // code plus one on a peak or valley, with no clamping here. Example: codes
                        // 4, 3, 4 from 55, 70, 60 give "3(70)" and column 3 "4".
                        if (psych)
                        {
                            matrix[st, 2] = min_code1 + "(" + test1 + ")";
                            matrix[st, 3] = min_code1.ToString();
                            if (data.Count >= 3)
                            {
                                if (((int.Parse(data[0]) > int.Parse(data[1])) && (int.Parse(data[2]) > int.Parse(data[1]))))
                                {
                                    matrix[st, 3] = (min_code1+1).ToString();
                                }
                                else if (((int.Parse(data[0]) < int.Parse(data[1])) && (int.Parse(data[2]) < int.Parse(data[1]))))
                                {
                                    matrix[st, 3] = (min_code1 + 1).ToString();
                                }
                            }
                        }

                        // Lowest secondary code wins; ties keep the larger aggregate. A head
                        // without children contributes -1 aggregates.
                        int min_code = supp_color_code[0];
                        int min_coeff = supp_coeff[0];

                        for (int j = 1; j < supp_color_code.Length; j++)
                        {

                            if (supp_color_code[j] < min_code)
                            {
                                min_code = supp_color_code[j];
                                min_coeff = supp_coeff[j];
                            }
                            else if (supp_color_code[j] == min_code)
                            {
                                min_code = supp_color_code[j];
                                if (min_coeff < supp_coeff[j])
                                {
                                    min_coeff = supp_coeff[j];
                                }
                            }
                        }
                        // Cap only the upper end; a -1 from a childless head passes through
                        // unchanged.
                        if (min_coeff > 99) min_coeff = 99;
                        matrix[st, 5] = min_coeff.ToString();

                        matrix[st, 6] = (min_coeff).ToString();

                        // The raw partial string is exposed only outside psych mode.
                        if (!psych) matrix[st, 7] = _nosologies[i].partial_coeff;
                        data = null;
                        // Rows are packed: st advances only when a row was written, so row numbers
                        // do not match catalogue slots.
                        st++;
                    }
                }
                    
            }
            return matrix;
        }
        /// <summary>
        /// Linear search; true on the first equal id, false for an empty array.
        /// </summary>
        private bool existsInNosologies(int[] nosologies, int test_id) {
            for (int i = 0; i < nosologies.Length; i++)
                if (nosologies[i] == test_id) return true;
            return false;
        }
        /// <summary>
        /// Bands of the phase ratio: below 0.5, [0.5, 0.75), [0.75, 0.92), [0.92, 1.08], (1.08,
        /// 1.25], (1.25, 1.5], and everything else including NaN in the last band.
        /// </summary>
        public static int GetJinJan(double value) { //псевдофаза (жэин/жан)
            if (value < 0.5) { //очень низкий
                return c_pribor.HighHighJan;
            } else if (value >= 0.5 && value < 0.75) { //низкий
                return c_pribor.HighJan;
            } else if (value >= 0.75 && value < 0.92) { //гипотензивный
                return c_pribor.Jan;
            } else if (value >=0.92 && value <= 1.08) { //норма
                return c_pribor.Norma;
            } else if (value > 1.08 && value <= 1.25) { //артериальная гипертензия
                return c_pribor.Jin;
            } else if (value > 1.25 && value <= 1.5) { //сильная гиппертензия
                return c_pribor.HighJin;
            } else {   //очень сильная
                return c_pribor.HighHighJin;
            }
        }

        /// <summary>
        /// Bands 14..28 to 1 up to (62, 80] to 6. The final else takes both values above 80 and
        /// values below 14, so 10 also gives 7.
        /// </summary>
        public int GetColor(double coeff) {
            if (coeff >= 14 && coeff <= 28) { //лайм (6)
                return 1;
            } else if (coeff > 28 && coeff <= 41) { //зеленый (1)
                return 2;
            } else if (coeff > 41 && coeff <= 50) { //желтый (2)
                return 3;
            } else if (coeff > 50 && coeff <= 56) { //жабрый (7)
                return 4;
            } else if (coeff > 56 && coeff <= 62) { //коричневый (3)
                return 5;
            } else if (coeff > 62 && coeff <= 80) { //красный (4)
                return 6;
            } else {
                return 7;
            }
        }
        /// <summary>
        /// Fills a data set with one row per catalogue slot. Column 0 is the id, column 1 the
        /// coefficient (or the psych code), column 2 the capped child aggregate, plus a main and a
        /// secondary colour per row. Returns null until GetAdditionalData has set _extra_data.
        /// Non-null slots that fail the filter are left as the data set was created.
        /// </summary>
        public c_client_data_set GetCoeffs(int[] nosologies, bool psych, i_device device)
        {

    // Rows follow catalogue slots, not packed like FillMatrix, so row i always describes
    // _nosologies[i].
    c_client_data_set data_set = new c_client_data_set(_nosologies.Length,3); //номер нозологии, цвет1 уровень нозологий, цвет2 уровень доп заболеваний

        c_color_fennevan_1 color1 = null;
	c_color_fennevan_2 color2 = null;	

        // Bail out before any work when calc_data has not run, since _extra_data[0] and [1] are
        // read below.
        if (_extra_data != null)
        {
        }else
        {
            return null;
        }
	c_client_data_set data_set_ = data_set;

        for (int i = 0; i < _nosologies.Length; i++) {
            if(_nosologies[i] != null)
            { 
                if ((_nosologies[i].info.sex == _sex || _nosologies[i].info.sex.is_all) && CheckAgeCondition(_nosologies[i]) && _nosologies[i].info.parent_id == 0 && ExistsInNosologies(nosologies, _nosologies[i].info.id)) {

					data_set_.data[i, 0] = _nosologies[i].info.id;

                    
                string partial_coeff = _nosologies[i].partial_coeff;
                string[] fullcoeff_list = partial_coeff.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                int[] supp_color = new int[fullcoeff_list.Length]; //значения цветов доп 1
                int[] supp_coeff = new int[fullcoeff_list.Length]; //значения коф доп 1
                int[] supp_code = new int[fullcoeff_list.Length]; //код цвета
                int val;

                _show_exp_column = false;
                if (fullcoeff_list.Length >= 3) {
                    if (((int.Parse(fullcoeff_list[0]) > int.Parse(fullcoeff_list[1])) && (int.Parse(fullcoeff_list[2]) > int.Parse(fullcoeff_list[1]))) || ((int.Parse(fullcoeff_list[0]) < int.Parse(fullcoeff_list[1])) && (int.Parse(fullcoeff_list[2]) < int.Parse(fullcoeff_list[1])))) {
                                    _show_exp_column = true;

                    }
                              }               //определяем цвета и коэффы

                for (int j = 0; j < fullcoeff_list.Length; j++) {
                    if (int.Parse(fullcoeff_list[j]) == 100) fullcoeff_list[j] = "99";
                    color1 = GetColor1ByCoeff(int.Parse(fullcoeff_list[j]));
                    supp_color[j] = GetCode1ByColor(color1);
                    supp_coeff[j] = GetAggregateCoeffByNosolId(_nosologies[i].info.id, j); 
                }
                    
                    if (_show_exp_column) {
			     // Same peak/valley rule as FillMatrix: the main code drops by one.
			     val = GetCode1ByColor(GetColor1ByCoeff((int)_nosologies[i].coeff)) - 1;

                    }else {
			    val = GetCode1ByColor(GetColor1ByCoeff((int)_nosologies[i].coeff));
                    }
	 	    // Adds k (0 or 1) and clamps to 1..5. Example: green 5 plus 1 gives 6, clamped to 5;
	 	    // red 1 minus the peak step gives 0, then plus 0 clamps to 1.
	 	    val = FixInt(val + _extra_data[0]);
                    // Code back to colour. Brown and orange share code 2, so a brown head comes
                    // out orange here.
                    color1 = GetColor1ByFennevanCoeff(val);
                    data_set_.colors1[i] = color1; //выводим в интерфейс цвет основной нозологии
                    // Column 1 keeps the raw integer coefficient unless psych replaces it below.
                    data_set_.data[i, 1] = (int)_nosologies[i].coeff;
                    for (int j = 0; j < supp_code.Length; j++) {
                        color2 = GetColor2ByCoeff(supp_coeff[j]);
                        supp_code[j] = GetCode2ByColor(color2);
                    }
                    
                    int min = supp_color[0];
                    int test1 = int.Parse(fullcoeff_list[0]);
                    for (int j = 1; j < supp_color.Length; j++) {
                        if (supp_color[j] < min) {
                            min = supp_color[j];
                            test1 = int.Parse(fullcoeff_list[j]);
                        }else if (supp_color[j] == min) {
                            //добавление проверки по теоретическим кодам для определения претендента на нужный цвет
                            min = supp_color[j];
                            if (test1 < int.Parse(fullcoeff_list[j])) {
                                test1 = int.Parse(fullcoeff_list[j]);
                            }
                        }
                    }
                    // Psych mode replaces column 1 and the main colour with the lowest partial
                    // code, raised by one (clamped to 5) on a peak or valley. The k shift applied
                    // above is not used on this path.
                    if (psych) { //Здесь ставим жёлтый
                        data_set_.data[i, 1] = min;
                        data_set_.colors1[i] = GetColor1ByFennevanCoeff(min);
                        if ((fullcoeff_list.Length >= 3) && ((int.Parse(fullcoeff_list[0]) > int.Parse(fullcoeff_list[1])) && (int.Parse(fullcoeff_list[2]) > int.Parse(fullcoeff_list[1])))) {
                            data_set_.data[i, 1] = FixInt(min + 1);
                            data_set_.colors1[i] = GetColor1ByFennevanCoeff(FixInt(min + 1));
                        } else if ((fullcoeff_list.Length >= 3) && ((int.Parse(fullcoeff_list[0]) < int.Parse(fullcoeff_list[1])) && (int.Parse(fullcoeff_list[2]) < int.Parse(fullcoeff_list[1])))) {

                            data_set_.data[i, 1] = FixInt(min + 1);
                            data_set_.colors1[i] = GetColor1ByFennevanCoeff(FixInt(min + 1));

                        }
                    }

                
                    // Lowest secondary code wins, ties keep the larger aggregate, matching
                    // FillMatrix columns 5 and 6.
                    int min2 = supp_code[0];
                    int temp_coeff = supp_coeff[0];
                    for (int j = 1; j < supp_code.Length; j++) {

                        if (supp_code[j] < min2) {
                            min2= supp_code[j];
                            temp_coeff = supp_coeff[j];
                        } else if (supp_code[j] == min2) {
                            //добавление проверки по теоретическим кодам для определения претендента на нужный цвет
                            min2 = supp_code[j];
                            if (temp_coeff < supp_coeff[j]) {
                                temp_coeff = supp_coeff[j];
                            }
                        }
                    }

                    if (temp_coeff > 99) temp_coeff = 99;

// -1 is what a childless head yields, so there is no secondary colour and column 2 is 0.
if (temp_coeff == -1) {
		    color2 = null;
		    data_set_.colors2[i]  = color2;
                    data_set_.data[i, 2] = 0;
		}else{

                    // Band the capped aggregate, add n (0..2), clamp and map back. Example: 40 is
                    // lime 4; with n = 2 it becomes 6, clamped to 5, green.
                    color2 = GetColor2ByCoeff(temp_coeff);
                    color2 = GetColor2ByFennevanCoeff(FixInt(GetCode2ByColor(color2) + _extra_data[1]));

                    data_set_.colors2[i] = color2;
                    data_set_.data[i, 2] = temp_coeff;
            }

            }

            } else {
                // Null catalogue slots get id 0, zero values and the red colours.
                data_set_.data[i, 0] = 0;
                data_set_.colors1[i] = c_color_fennevan_1.cv_red;
                data_set_.data[i, 1] = 0;
                data_set_.colors2[i] = c_color_fennevan_2.cv_red1;
                data_set_.data[i, 2] = 0;
            }

        }
        return data_set_;
    }

    /// <summary>
    /// Inverse of the code table: 2 orange, 3 yellow, 4 lime, 5 green. Any other value, including 1
    /// and anything out of range, gives cv_red, so cv_red1 is never returned here.
    /// </summary>
    public static c_color_fennevan_2 GetColor2ByFennevanCoeff(double coeff)
    {
        if (coeff == 2.0) return c_color_fennevan_2.cv_orange;
        else if (coeff == 5.0) return c_color_fennevan_2.cv_green;
        else if (coeff == 4.0) return c_color_fennevan_2.cv_lime;
        else if (coeff == 3.0) return c_color_fennevan_2.cv_yellow;
        else return c_color_fennevan_2.cv_red;
    }
    /// <summary>
    /// cv_red1 and cv_red share code 1; an unknown colour gives 0.
    /// </summary>
    public static int GetCode2ByColor(c_color_fennevan_2 color) {
        if (color == c_color_fennevan_2.cv_red1) 
            return 1;
        else if (color == c_color_fennevan_2.cv_red) 
            return 1;
        else if (color == c_color_fennevan_2.cv_lime) 
            return 4;
        else if (color == c_color_fennevan_2.cv_green) 
            return 5;
        else if (color == c_color_fennevan_2.cv_orange) 
            return 2;
        else if (color == c_color_fennevan_2.cv_yellow) 
            return 3;
        else 
        return 0;
    }
    /// <summary>
    /// Secondary bands: 0..33 green up to (75, 90] red. Values above 90 and negative values such as
    /// the -1 of a childless head both fall to cv_red1.
    /// </summary>
    public static c_color_fennevan_2 GetColor2ByCoeff(double coeff) {
        if (coeff >= 0 && coeff <= 33) {
            return c_color_fennevan_2.cv_green;
        } else if (coeff > 33 && coeff <= 50) {
            return c_color_fennevan_2.cv_lime;
        } else if (coeff > 50 && coeff <= 65) {
            return c_color_fennevan_2.cv_yellow;
        } else if (coeff > 65 && coeff <= 75) {
            return c_color_fennevan_2.cv_orange;
        } else if (coeff > 75 && coeff <= 90) {
            return c_color_fennevan_2.cv_red;
        } else {
            return c_color_fennevan_2.cv_red1;
        }
    }
    /// <summary>
    /// Same inverse table for the main colours; brown has no code of its own, so it never comes
    /// back from here.
    /// </summary>
    public static c_color_fennevan_1 GetColor1ByFennevanCoeff(double coeff)
    {
        if (coeff == 2.0) return c_color_fennevan_1.cv_orange;
        else if (coeff == 5.0) return c_color_fennevan_1.cv_green;
        else if (coeff == 4.0) return c_color_fennevan_1.cv_lime;
        else if (coeff == 3.0) return c_color_fennevan_1.cv_yellow;
        else return c_color_fennevan_1.cv_red;
        
    }
    /// <summary>
    /// Clamps to the colour-code range 1..5.
    /// </summary>
    public int FixInt(int val) {
                    if (val > 5) {
                return 5;
            } else if (val < 1) {
                return 1;
            }
            else
                return val;
    }

    /*Узнает агрегированный цвет для всех коэффов по идентификатору нозологии*/
        public int GetAggregateCoeffByNosolId(int nosolId, int idxCoeff)
        {
            // Children are the records whose parent_id is nosolId and that pass the age check.
            // With idxCoeff -1 each child's whole coefficient is banded by the static
            // GetColorByCoeff; otherwise the child's idxCoeff-th partial value is banded by the
            // record's own GetColorByCoeff.
            int[] childs = GetNosologyByParent(nosolId);
            int[] colors = new int[childs.Length];
            double[] coeffs = new double[childs.Length];

            int i = 0, j = 0;
            c_nosology nos;
            for (; i < childs.Length; i++)
            {
                nos = GetNosologyById(childs[i]);
                if (idxCoeff == -1 )
                {
                    colors[j] = GetColorByCoeff((int)nos.coeff);
                    coeffs[j] = (int)nos.coeff;
                }
                else
                {
                    colors[j] = nos.GetColorByCoeff(nos.GetCoeffByIdx(idxCoeff));
                    coeffs[j] = nos.GetCoeffByIdx(idxCoeff);
                }
                j++;
            }

            // The aggregate colour is the highest band among the children, or -1 without children.
            // A value up to 5 is a band and is replaced by the mean coefficient in that band. 75
            // and 65 come back from GetAggregateColor as they are. Example: children 70, 80, 85
            // are bands 3, 4, 4, and two 4s give 75; children 20 and 40 are bands 0 and 1, giving
            // 40.
            int aggregateColor=GetAggregateColor(colors);
            if( aggregateColor <= 5)
            aggregateColor = GetAggregateCoeff(coeffs, aggregateColor);

            return aggregateColor;
        }

        /// <summary>
        /// Mean of the coefficients whose static band equals aggregateColor; -1 when there are
        /// none. The -1 input from a childless head also reaches here with an empty array.
        /// </summary>
        private int GetAggregateCoeff(double[] arCoeffs, int aggregateColor)
        {
            int coeff = -1;

            if (arCoeffs.Length == 0)
                return coeff;

            int sum = 0, count = 0;

            for (int i = 0; i < arCoeffs.Length; i++)
                if (GetColorByCoeff(arCoeffs[i]) == aggregateColor)
                {
                    count++;
                    sum += (int)arCoeffs[i];
                }

            // Integer mean of truncated values. Example: 41.7 and 44 become 41 and 44, giving 85 /
            // 2 = 42.
            coeff = sum / count;

            return coeff;
        }
        /// <summary>
        /// Returns the highest band. Two or more children in band 4 give 75, three or more in band
        /// 3 give 65, and an empty array gives -1. The callers treat 75 and 65 as finished
        /// coefficients because they exceed 5.
        /// </summary>
        private static int GetAggregateColor(int[] arColors)
        {
            if (arColors.Length == 0)
                return -1;
            int aggregateColor = 0, temp = 0, count = 0;
            temp = arColors[0];
            for (int i = 0; i < arColors.Length; i++)
                if (arColors[i] > temp)
                    temp = arColors[i];

            aggregateColor = temp;
           
            if( temp == 4)
            { 
                for (int i = 0; i < arColors.Length; i++)
                    if (arColors[i] == 4)
                        count++;

                if (count > 1)
                    return 75;
            }
              else if( temp == 3)
            {
                for (int i = 0; i < arColors.Length; i++)
                    if (arColors[i] == 3)
                        count++;
                if (count > 2)
                    return 65;
            }

            return aggregateColor;
        }

        /// <summary>
        /// First non-null record with the id, or null when none has it.
        /// </summary>
        private c_nosology GetNosologyById(int id)
        {
            for (int i = 0; i < _nosologies.Length; i++)
                if (_nosologies[i] != null)
                    if (_nosologies[i].info.id == id)
                        return _nosologies[i];
            return null;
        }
        /// <summary>
        /// Filters by parent id and age only, not by sex. Parent id 0 returns every head record.
        /// </summary>
        private int[] GetNosologyByParent(int parentId)
        {
            List<int> nosId = new List<int>();
            for (int i = 0; i < _nosologies.Length; i++)
                if (_nosologies[i] != null)
                    if (_nosologies[i].info.parent_id == parentId && CheckAgeCondition(_nosologies[i]))
                        nosId.Add(_nosologies[i].info.id);
            return nosId.ToArray();
        }
        /*узнает соответствующий коэффу цвет 1 */
        public static int GetColorByCoeff(double coeff)
        {
            // Bands 0..5 with upper bounds 33, 50, 65, 75, 90 and 1000. Negative values land in 0
            // through the first test, and values above 1000 also give 0.
            if ( coeff <= 33)
                return 0;
            else if (coeff > 33 && coeff <= 50)           
                return 1;
             else if (coeff > 50 && coeff <= 65)      
                return 2;
            else if (coeff > 65 && coeff <= 75)            
                return 3;
            else if (coeff > 75 && coeff <= 90)            
                return 4;
            else if (coeff > 90 && coeff <= 1000)            
                return 5;
            else
                return 0;
        }

        /// <summary>
        /// Orange and brown share code 2; an unknown colour gives 0.
        /// </summary>
        private static int GetCode1ByColor(c_color_fennevan_1 color) {
            if (color == c_color_fennevan_1.cv_orange) 
                return 2; 
            else if (color == c_color_fennevan_1.cv_green) 
                return 5; 
            else if (color == c_color_fennevan_1.cv_lime)  
                return 4;
            else if (color == c_color_fennevan_1.cv_yellow)    
                return 3;
            else if (color == c_color_fennevan_1.cv_brown) 
                return 2; 
            else if (color == c_color_fennevan_1.cv_red)   
                return 1;
            else 
                return 0;
        }

        /// <summary>
        /// Exactly 0 is orange and 1..50 is green. Negative values fall through to red, as does
        /// anything above 90.
        /// </summary>
        public static c_color_fennevan_1 GetColor1ByCoeff(int coeff)
        {
            if (coeff >= 0 && coeff <= 0) {
                return c_color_fennevan_1.cv_orange;
            } else if (coeff > 0 && coeff <= 50) { 
                return c_color_fennevan_1.cv_green;
            } else if (coeff > 50 && coeff <= 65) {
                return c_color_fennevan_1.cv_lime;
            } else if (coeff > 65 && coeff <= 75) {
                return c_color_fennevan_1.cv_yellow;
            } else if (coeff > 75 && coeff <= 90) {
                return c_color_fennevan_1.cv_brown;
            } else {
                return c_color_fennevan_1.cv_red;
            }
        }
        /*провеяем подходит ли заболевание*/
        public bool CheckAgeCondition(c_nosology nosology)
        {
            // The mode flag accepts every record. Otherwise from_age <= age <= till_age, both ends
            // inclusive; for example ages 19..150 accept 19 but not 18.
            if (_mode.age_condition == true)
                return true;
            return nosology.info.from_age <= _age && !(nosology.info.till_age < _age);
        }
        /// <summary>
        /// Linear search; false for an empty list.
        /// </summary>
        private static bool ExistsInNosologies(int[] nosologies, int id)
        {
            for (int i = 0; i < nosologies.Length; i++)
                if (nosologies[i] == id)
                    return true;
            return false;
        }
        /// <summary>
        /// For each measurement, computes the relhall deltas once and optionally logs them, then
        /// passes deltas to every non-null record once per measurement. Ordinary records use the
        /// relhall deltas with the mode threshold. Semaphore records get relative or relhall deltas
        /// from the copied modes, with fixed thresholds 0.004, 0.001 or 0.002.
        /// </summary>
        private void CalculateNosFreqs(bool log, brilarex.ui.c_testmode prop,  string[] files)
        {
            c_weight[] d_sr, d_first, d_second;
            i_mode mode_first, mode_second;
            // The copies change only mode_delta, so _mode itself keeps its delta type for the main
            // calculation.
            c_mode cp_first = new c_mode(_mode);
            cp_first.mode_delta = c_type_delta.cv_relative;
            mode_first = cp_first;
            c_mode cp_second = new c_mode(_mode);
            cp_second.mode_delta = c_type_delta.cv_relhall ;
            mode_second = cp_second;
            for (int i = 0; i < _meases.Length; i++)
            {
                c_meas mes = _meases[i];
                 
                // Shared by every ordinary record for this measurement; the semaphore branches
                // compute their own.
                d_sr = _meases[i].CalculateDelts(_mode, c_type_delta.cv_relhall,prop);
                
                if (log && files != null) { //logging
                    // One file per measurement, named files[i] + prop.suffix + ".del", with one
                    // tab-separated mem and delta line per weight; files needs an entry for every
                    // measurement.
                    System.IO.StreamWriter writer = new StreamWriter(files[i] + prop.suffix + ".del");
                    
                    for (int j = 0; j < d_sr.Length; j++)
                    {
                        writer.WriteLine(d_sr[j].mem.ToString() + "\t" + d_sr[j].delta.ToString());
                    }
                    writer.Close();
                }
                for (int j = 0; j < _nosologies.Length; j++)
                {
                    if (_nosologies[j] != null)
                    {
                        if (_nosologies[j].info.id == c_pribor.cv_semaphore_nosology_id ) {
                            // With the flag set, the main semaphore uses relative deltas and a
                            // fixed 0.004 threshold; otherwise it is treated like an ordinary
                            // record.
                            if (_mode.only_relative_in_semaphore) { //считаем частоты для семафорной нозологии на основе первого режима
                                d_first = _meases[i].CalculateDelts(mode_first, c_type_delta.cv_relative, prop);
                                _nosologies[j].calculate(d_first, _mode.freq_delt, _mode.weight_bound, _mode.with_weights, 0.004);
                            } else {
                                _nosologies[j].calculate(d_sr, _mode.freq_delt, _mode.weight_bound, _mode.with_weights,  _mode.treshold_delta);    
                            }
                        } else if (_nosologies[j].info.id == c_pribor.cv_semaphore_nosology_id_rel ) {
                            // Recomputed in each semaphore branch, so each measurement produces up
                            // to four extra delta computations.
                            d_first = _meases[i].CalculateDelts(mode_first, c_type_delta.cv_relative, prop);
                            _nosologies[j].calculate(d_first, _mode.freq_delt, _mode.weight_bound, _mode.with_weights, 0.004);
                        } else if (_nosologies[j].info.id == c_pribor.cv_semaphore_nosology_id_rel_cor ) {
                            d_second = _meases[i].CalculateDelts(mode_second, c_type_delta.cv_relhall, prop);
                            _nosologies[j].calculate(d_second, _mode.freq_delt, _mode.weight_bound, _mode.with_weights,  _mode.treshold_delta);
                        } else if (_nosologies[j].info.id == c_pribor.cv_semaphore_nosology_id_0001 ) {
                            d_first = _meases[i].CalculateDelts(mode_first, c_type_delta.cv_relative, prop);
                            _nosologies[j].calculate(d_first, _mode.freq_delt, _mode.weight_bound, _mode.with_weights, 0.001);
                        } else if (_nosologies[j].info.id == c_pribor.cv_semaphore_nosology_id_0002 ) {
                            d_first = _meases[i].CalculateDelts(mode_first, c_type_delta.cv_relative, prop);
                            _nosologies[j].calculate(d_first, _mode.freq_delt, _mode.weight_bound, _mode.with_weights, 0.002);
                        } else {
                            _nosologies[j].calculate(d_sr, _mode.freq_delt, _mode.weight_bound, _mode.with_weights,  _mode.treshold_delta);     
                        }
                    }
                }
            }
        }


        	//SumOneTwo
	public int GetSumOneTwo() {
		// Counts head records of matching sex and age whose index-0 child aggregate has secondary
		// code 1 or 2. Ids 71 to 76 and the five semaphore ids are skipped. Unlike GetCoeffs, no
		// id list restricts the count. A childless head's -1 maps to cv_red1, code 1, so it counts
		// as a one.
		int rez = 0;
		int FactorCountOnes = 0;
		int FactorCountTwos = 0;
		for (int i = 0; i < _nosologies.Length; i++) {
		    
                    if(_nosologies[i] != null)
                    { 
                	int id = _nosologies[i].info.id;
		    if ((_nosologies[i].info.sex == _sex || _nosologies[i].info.sex.is_all) && CheckAgeCondition(_nosologies[i]) && _nosologies[i].info.parent_id == 0) {
		    switch (id){
			    case 71: break;
			    case 72: break;
			    case 73: break;
			    case 74: break;
			    case 75: break;
			    case 76: break;
			    default :
			    if ((id!= c_pribor.cv_semaphore_nosology_id) && (id!=c_pribor.cv_semaphore_nosology_id_rel) && (id != c_pribor.cv_semaphore_nosology_id_rel_cor) && (id != c_pribor.cv_semaphore_nosology_id_0001) && (id != c_pribor.cv_semaphore_nosology_id_0002)){
		    int koef;
		    int colordescr;
		    koef = GetAggregateCoeffByNosolId(_nosologies[i].info.id, 0);
		    colordescr = GetCode2ByColor(GetColor2ByCoeff(koef));
                    if( colordescr == 1 ) 
                                FactorCountOnes++;
                  else if( colordescr == 2 )
                               FactorCountTwos++;
			    }
			    break;
		    }
                }
                 }
		}
		// The sum of both counts is returned, not the counts separately.
		rez = FactorCountOnes + FactorCountTwos;
		return rez;

	}



    /// <summary>
    /// Counts eligible entries whose Koef falls in code 1 or 2. Two ladders of conditions on c1,
    /// c2, Age, k1c1 and k2c1 then pick k (0 or 1) and n (0..2). In each ladder the first matching
    /// branch wins, and a value stays 0 when no branch or sub-case assigns it. Returns [k, n].
    /// </summary>
    public byte[] calc_data( s_func_parms prm, s_func_data[] data) {

    byte Color;
    byte CountOnes=0;
    byte CountTwos=0;
    int i;
    int s=0;
    byte n=0;
    byte k=0;
    k = (byte)s ;

    for ( i = 0; i < data.Length; i++) {
	    // Eligible means the sex matches or is 2, the age flag is 1, the entry is a head, and the
	    // id is outside 71..76 and outside 100..104. Null slots fail because their age flag is 0.
	    if ((data[i].Sex == prm.Sex || data[i].Sex == 2 ) && (data[i].AgeCondition == 1 && data[i].ParentId == 0) && ( data[i].Id < 71 || data[i].Id > 76) && (data[i].Id < 100 || data[i].Id > 104 )) {
		  // func_calc gives the same codes as GetColor2ByCoeff for 0..255, so these counts follow
		  // the banding GetSumOneTwo uses.
		  Color = func_calc( data[i].Koef);
		  if (Color == 1) {
		       CountOnes = (byte)(CountOnes + 1);
		  } else if (Color == 2) {
		       CountTwos = (byte)(CountTwos + 1);
		  }
	    }

    }

    // Example: c1 2, c2 5, age 30 and seven ones and twos give k = 1. At age 50 with exactly three
    // ones, k drops back to 0.
    if ((((prm.c1 == 1 || prm.c1 == 2) && (prm.c2 == 3 || prm.c2 == 5) && (prm.Age>=10 && prm.Age<56)))) {
	    if (!(CountOnes + CountTwos > 9 )) {
		    k = 1;
	    } else {
		    k = 0;
	    }
	    if (prm.Age >= 49 && CountOnes == 3) {
		    k = 0;
	    }
    } else if (((prm.c1 == 1 || prm.c1 == 2) && (prm.c2 == 4) && (prm.Age>=10 && prm.Age<56))) {
	    if (!(CountOnes + CountTwos > 9 )) {
		    k = 1;
	    } else {
		    k = 0;
	    }
    } else if (prm.Age <= 10) {
	    // Reached only when the two branches above failed. Age 10 also satisfies their Age >= 10
	    // tests, so this branch decides age 10 only for other colour pairs.
	    k = 1;
    } else if (((prm.c1 == 6 || prm.c1 == 7) && (prm.c2 == 4 || prm.c2 == 5)) && (prm.Age >= 10 && prm.Age < 56)) {
	    if ((prm.k1c1 == 1 || prm.k1c1 == 2) && (prm.k2c1 == 1 || prm.k2c1 == 2)) {
	       if (!(CountOnes + CountTwos > 7 )) {
		       k = 1;
	       } else if (!(CountOnes + CountTwos > 9 )) {
		       k = 0;
	       } else {
		       k = 1;
	       }
	    } else if ((prm.k1c1 == 3) || (prm.k2c1 == 6 || prm.k2c1 == 7)) {
	       if (!(CountOnes + CountTwos > 5 )) {
		       k = 1;
	       } else if (!(CountOnes + CountTwos > 7 )) {
		       k = 1;
	       } else if (!(CountOnes + CountTwos > 9 )){
		       k = 0;
	       } else {
		       k = 0;
	       }
	    }
    } else if ((prm.c1 == 7 ||prm.c1 == 6) && (prm.c2 == 4 || prm.c2 == 5) && prm.Age >= 56) {
	    // Every sub-case of this branch assigns 0, so for age 56 and up with these colours k is 0
	    // whatever the count.
	    if ((prm.k1c1 == 1 || prm.k1c1 == 2) && (prm.k2c1 == 1 || prm.k2c1 == 2)) {
	       if (!(CountOnes + CountTwos > 6 )) {
		       k = 0;
	       } else if (!(CountOnes + CountTwos > 10 )) {
		       k = 0;
	       } else {
		       k = 0;
	       }
	    } else if ((prm.k1c1 == 3) || (prm.k2c1 == 6 || prm.k2c1 == 7)) {
	       if (!(CountOnes + CountTwos > 6 )) {
		       k = 0;
	       } else if (!(CountOnes + CountTwos > 10 )) {
		       k = 0;
	       } else {
		       k = 0;
	       }
	    }
    } else if (prm.c1 == 3 && (prm.c2 == 4 || prm.c2 == 6 || prm.c2 == 7 ) && prm.Age >= 10) {
    } else if (prm.c1 == 3 && prm.c2 == 5 && (prm.Age >= 10 && prm.Age < 56)) {
	       // All three count ranges assign 0 here.
	       if (!(CountOnes + CountTwos > 5 )) {
		       k = 0; 
	       } else if (!(CountOnes + CountTwos > 7 )) {
		       k = 0;
	       } else {
		       k = 0;
	       }
    } else if (prm.c1 == 4 && prm.c2 == 5 && prm.Age >= 56) {
    } else if ((prm.c1 == 1 || prm.c1 == 2) && (prm.c2 == 6 || prm.c2 == 7)) {
	       if (!(CountOnes + CountTwos > 9 )) {
		       k = 1;
	       } else {
		       k = 0;
	       }
    } else if (prm.Age >= 56) {
	    k = 0;
    }

    // Same branch conditions as the k ladder, but the age-49 test uses three or more ones here
    // instead of exactly three. Example: c1 1, c2 3, age 52, four ones gives n = 1.
    if ((((prm.c1 == 1 || prm.c1 == 2) && (prm.c2 == 3 || prm.c2 == 5) && (prm.Age>=10 && prm.Age<56)))) {
	    if (!(CountOnes + CountTwos > 9 )) {
		    n = 2;
	    } else {
		    n = 2;
	    }
	    if (prm.Age >= 49 && CountOnes >= 3) {
		    n = 1;
	    }
    } else if (((prm.c1 == 1 || prm.c1 == 2) && (prm.c2 == 4) && (prm.Age>=10 && prm.Age<56))) {
	    if (!(CountOnes + CountTwos > 9 )) {
		    n = 2;
	    } else {
		    n = 2;
	    }
    } else if (prm.Age <= 10) {
	    n = 2;
    } else if (((prm.c1 == 6 || prm.c1 == 7) && (prm.c2 == 4 || prm.c2 == 5)) && (prm.Age >= 10 && prm.Age < 56)) {
	    if ((prm.k1c1 == 1 || prm.k1c1 == 2) && (prm.k2c1 == 1 || prm.k2c1 == 2)) {
	       if (!(CountOnes + CountTwos > 7 )) {
		       n = 2;
	       } else if (!(CountOnes + CountTwos > 9 )) {
		       n = 2;
	       } else {
		       n = 1;
	       }
	    } else if ((prm.k1c1 == 3) || (prm.k2c1 == 6 || prm.k2c1 == 7)) {
	       if (!(CountOnes + CountTwos > 5 )) {
		       n = 2;
	       } else if (!(CountOnes + CountTwos > 7 )) {
		       n = 1;
	       } else if (!(CountOnes + CountTwos > 9 )){
		       n = 1;
	       } else {
		       n = 0;
	       }
	    }
    } else if ((prm.c1 == 7 ||prm.c1 == 6) && (prm.c2 == 4 || prm.c2 == 5) && prm.Age >= 56) {
	    if ((prm.k1c1 == 1 || prm.k1c1 == 2) && (prm.k2c1 == 1 || prm.k2c1 == 2)) {
	       if (!(CountOnes + CountTwos > 6 )) {
		       n = 2;
	       } else if (!(CountOnes + CountTwos > 10 )) {
		       n = 1;
	       } else {
		       n = 0;
	       }
	    } else if ((prm.k1c1 == 3) || (prm.k2c1 == 6 || prm.k2c1 == 7)) {
	       if (!(CountOnes + CountTwos > 6 )) {
		       n = 1;
	       } else if (!(CountOnes + CountTwos > 10 )) {
		       n = 0;
	       } else {
		       n = 0;
	       }
	    }
    } else if (prm.c1 == 3 && (prm.c2 == 4 || prm.c2 == 6 || prm.c2 == 7 ) && prm.Age >= 10) {
	       // This test is strict: a total of exactly 9 gives n = 2 here, where other branches
	       // treat 9 as still low.
	       if (CountOnes + CountTwos < 9 ) {
		       n = 1;
	       } else {
		       n = 2;
	       }
    } else if (prm.c1 == 3 && prm.c2 == 5 && (prm.Age >= 10 && prm.Age < 56)) {
	       if (!(CountOnes + CountTwos > 5 )) {
		       n = 2; 
	       } else if (!(CountOnes + CountTwos > 7 )) {
		       n = 1;
	       } else {
		       n = 2;
	       }
    } else if (prm.c1 == 4 && prm.c2 == 5 && prm.Age >= 56) {
	       // A total above 9 leaves n at 0 in this branch.
	       if (!(CountOnes + CountTwos > 9 )) {
		       n = 1;
	       } 
    } else if ((prm.c1 == 1 || prm.c1 == 2) && (prm.c2 == 6 || prm.c2 == 7)) {
	       if (CountOnes + CountTwos < 9 ) {
		       n = 2;
	       } else {
		       n = 2;
	       }
    } else if (prm.Age >= 56) {
	    n = 1;
    }

    // Index 0 is k and index 1 is n; GetCoeffs reads them in that order.
    byte[] result_mas = new byte[2];
    result_mas[0] = k;
    result_mas[1] = n;
    return result_mas;

}

        /// <summary>
        /// Bands the byte coefficient into 5 for up to 33, 4 up to 50, 3 up to 65, 2 up to 75 and 1
        /// above 75, including the 255 a cast -1 becomes.
        /// </summary>
        private byte func_calc (byte Koef) {
            byte func_calc;

        if (!(Koef > 33)) {
                func_calc = 5;
        } else if (!(Koef > 50)) {
                func_calc = 4;
        } else if (!(Koef > 65)) {
                func_calc = 3;
        } else if (!(Koef > 75)) {
                func_calc = 2;
        } else {
                func_calc = 1;
        }
        return func_calc;
        }
    }
}
