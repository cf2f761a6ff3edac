namespace SelleRel
{
	public enum RecvGiftResult
	{
		/// <summary>
		/// Only success is positive; every failure code is negative.
		/// </summary>
		RECVGIFTRESULT_SUCCESS = 1,					// 성공
		RECVGIFTRESULT_UNKNOWN_ERROR = -1,			// 알수 없는 에러
		RECVGIFTRESULT_INTERNAL = -2,				// 내부 오류
		RECVGIFTRESULT_NOT_EXIST_DATA = -3,			// 선물할 데이터 없음
		RECVGIFTRESULT_INVALID_DATA = -4,			// 잘못된 데이터
		RECVGIFTRESULT_DATA_RANGE_OVER = -5,		// 데이터 범위 넘음
	};
}
