using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
    /// キャンペーン情報を返す
    /// personal_training_campaign (辞書型)
    ///    id (数値型)
    ///    use_point_type (辞書型)
    ///      unit_master_id => ユニットのマスターID (数値型)
    ///      capacity => アイテムが貯まる容量 (数値型)
    ///      interval => 10分ごとに貯まる点数 (数値型)
    ///    exp_range (辞書型) 
    ///      min => 最小経験値 (数値型)
    ///      max => 最大経験値 (5倍の場合は、5倍したものを最大で返す) (数値型)
    ///    start_at => 開始時間 (日付時刻型)
    ///    end_at => 終了時間 (日付時刻型)
    ///    is_active => 開催中か開催外か(true/false) (Boolean型)
	/// <summary>
	public class MessageTrainingGetPersonalTraining : Message
	{
		/// <summary>
		/// Gets the current solo training campaign. PersonalTrainingCampaign can be null when no
		/// campaign is running.
		/// </summary>
		public MessageTrainingGetPersonalTraining(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingGetPersonalTraining, callback, callbackError)
		{
		}
        

        // キャンペーン情報 (なければnullを返す)
        public PersonalTrainingCampaignData PersonalTrainingCampaign { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);
			
			PersonalTrainingCampaignData personalTrainingCampaign;

            // A missing campaign is expected. The null check below relies on FromJson returning
            // true with a null result.
            if(!JsonHelper.FromJson(data, out personalTrainingCampaign, "personal_training_campaign")) return(false);
			
            // The start and end times are converted only when a campaign exists, so null is stored
            // without conversion.
            if(personalTrainingCampaign != null)
			{
					personalTrainingCampaign.start_at_time = Utility.ToDateTime(personalTrainingCampaign.start_at);
                    personalTrainingCampaign.end_at_time = Utility.ToDateTime(personalTrainingCampaign.end_at);
			}

			PersonalTrainingCampaign = personalTrainingCampaign;
			
			return(true);
		}
	}
}
