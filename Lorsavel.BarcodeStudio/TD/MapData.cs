/*
 * Fills the square module grid pqrOut.lpbQrSquare of a QR symbol whose size comes from
 * pqrOut.dwType: first the fixed patterns, then the bits of pqrOut.lpbRsCode. MapCodeWord writes
 * the three corner patterns and the timing values on index 6, then hands off by pqrIn.Model to
 * MapCodeWord_Model1 or MapCodeWord_Model2. Each model writes its own extra patterns and then
 * walks the grid, setting 1 for each set bit. The walk treats a cell still holding 0 as free, so
 * every pattern must be in place before mapping starts. Running out of free cells returns
 * QR_ERR_MAPDATA_ERROR.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
	internal class MapData{
		private MapData(){
		}

		internal static MapData Get_MapDataInstance(){
			return MapDataInstance;
		}

		/// <summary>
		/// Writes the 2x2 bKakuchoPatt1 block into the far corner and the bKakuchoPatt2 and
		/// bKakuchoPatt3 runs along the last two lines of both axes. It then maps bits upward from
		/// workX = wSide-1, workY = wSide-3, just inside those lines. Here the first grid index is
		/// workX, while Model2 puts workY first.
		/// </summary>
		internal UInt32 MapCodeWord_Model1(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut){
			UInt32 dwRet = 0;
			int wSide;	// 1辺のモジュール数
			int x, y;	// ＱＲコード配列カウンタ
			int i, j;	// カウンタ
			int bit;	// ビットシフトカウンタ
			int workX;	// 作業用Ｘ座標
			int workY;	// 作業用Ｙ座標

			wSide = (int)_Common.Get_CommonInstance().TypeToSide(pqrOut.dwType);

			// 位置検出パターン拡張
			for(i=0; i<2; i++)
				for(j=0; j<2; j++)
					pqrOut.lpbQrSquare[wSide-2+j][wSide-2+i] = _MapData.Get_MapDataInstance().bKakuchoPatt1[i, j];

			// Runs start at 17 for odd types and 13 for even ones, with dwType/2 runs of four
			// cells and a gap of four between runs. Type 3 fills 17–20; type 4 fills 13–16 and
			// 21–24.
			if (pqrOut.dwType % 2 != 0) {
				x = 17;
				y = wSide-2;
			}else {
				x = 13;
				y = wSide-2;
			}
			// 寸法合わせパターン拡張
			for(i=0; i<(pqrOut.dwType/2); i++)
			{
				for(j=0; j<4; j++)
				{
					pqrOut.lpbQrSquare[x][y] = _MapData.Get_MapDataInstance().bKakuchoPatt2[0, j];
					pqrOut.lpbQrSquare[x][y+1] = _MapData.Get_MapDataInstance().bKakuchoPatt2[1, j];

					pqrOut.lpbQrSquare[y][x] = _MapData.Get_MapDataInstance().bKakuchoPatt3[j, 0];
					pqrOut.lpbQrSquare[y+1][x] = _MapData.Get_MapDataInstance().bKakuchoPatt3[j, 1];
					x++;
				}
				x +=4;
			}


			// 誤り訂正コードワードマッピング
			workX = wSide-1;
			workY = wSide-3;
			int wrk;
			int dof = 1;
			wrk = 0;
			ushort count = 1;

			for(j=0; j<pqrOut.dwRsCode; j++) 
			{
				for(bit=0; bit<8; bit++) 
				{
					// At most wDataSizeByte1[dwType-1]*8-4 bits are placed. The break ends only
					// the bit loop, but every later byte stops at this first check.
					if(count > (_MapData.Get_MapDataInstance().wDataSizeByte1[pqrOut.dwType - 1]*8)-4) {
						break;
					}
					if((pqrOut.lpbRsCode[j] & _MapData.Get_MapDataInstance().bRsByte[bit]) != 0) 
					{
						pqrOut.lpbQrSquare[workX][workY] = 1;
					}
					count++;
					if(count > (_MapData.Get_MapDataInstance().wDataSizeByte1[pqrOut.dwType - 1]*8)-4) {
						break;
					}

					// １個左横に探索
					if ((workX >= wSide - 4) || (workX <= 8)) {
						if (dof != 0) {
							workX--;
							dof = 0;
							continue;
						}else {
							// 横列の続きへ移動
							if(workY <= 0) {
								for (i=(wSide-1);i>= 0 ; i--) {
									if (pqrOut.lpbQrSquare[workX-1][i] == 0) {
										workX--;
										workY = i;
										dof = 1;
										break;
									}
								}
								if (i < 0) {
									dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
									return dwRet;
								}else {
									continue;
								}
							}else {
								// 右端に移動
								for (i=workY-1; i>=0; i--) {
									if (pqrOut.lpbQrSquare[workX+1][i] == 0) {
										workX++;
										workY = i;
										dof = 1;
										break;
									}
								}
								if (i >= 0) {
									continue;
								}else {
									// 次の横列に移動
									for (i=wSide-1; i>=0; i--) {
										if (pqrOut.lpbQrSquare[workX-1][i] == 0) {
											workX--;
											workY = i;
											dof = 1;
											break;
										}else if (workX == 7) {
											workX -= 2;
											workY = i;
											dof = 1;
											break;
										}
									}
									if (i >= 0) {
										continue;
									}else {
										dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
										return dwRet;
									}
								}
							}
						}
					}else {
						// wrk counts three left steps across a four-cell row. The walk then goes
						// three right to the next free cell above. If there is none, or it is
						// already at the top, it moves to the lowest free cell of column workX-1.
						if(wrk < 3) {
							workX--;
							wrk++;
						}else {
							if (workY <= 0) {
								for (i=wSide-1; i>=0; i--) {
									if (pqrOut.lpbQrSquare[workX-1][i] == 0) {
										workX--;
										workY = i;
										wrk = 0;
										break;
									}
								}
								if (i < 0) {
									dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
									return dwRet;
								}
							}else {
								// 右一個上
								for (i=workY - 1; i>=0; i--) {
									if (pqrOut.lpbQrSquare[workX+3][i] == 0) {
										workX += 3;
										workY = i;
										wrk = 0;
										break;
									}
								}
								if (i < 0) {
									// 左へ移動
									for (i=wSide-1; i>= 0 ; i--) {
										if (pqrOut.lpbQrSquare[workX-1][i] == 0) {
											workX--;
											workY = i;
											wrk = 0;
											break;
										}
									}
									if (i < 0) {
										dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
										return dwRet;
									}
								}
							}
						}
					}
					dof = 1;
				}
			}
			return dwRet;
		}

		/// <summary>
		/// For type 7 and above, marks two 6x3 areas with 5, which the walk then skips as occupied.
		/// It then places the 5x5 bIchiawasePatt blocks and maps bits from the corner workX = workY
		/// = wSide-1, zigzagging over pairs of adjacent workY lines.
		/// </summary>
		internal UInt32 MapCodeWord_Model2(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut){
			UInt32 dwRet = 0;

			int wSide;	// 1辺のモジュール数
			int x, y;	// ＱＲコード配列カウンタ
			int i, j;	// カウンタ
			int bit;	// ビットシフトカウンタ
			int pdir;	// Ｙ軸方向
			int workX;	// 作業用Ｘ座標
			int workY;	// 作業用Ｙ座標
			int hflg;

			wSide = (int)_Common.Get_CommonInstance().TypeToSide(pqrOut.dwType);

			// 種数７以上は版数表示
			if(pqrOut.dwType >= 7) {
				for(i=0; i<6; i++){
					for(j=0; j<3; j++){
						pqrOut.lpbQrSquare[wSide-11+j][i] = 5;
					}
				}
				for(i=0; i<3; i++){
					for(j=0; j<6; j++){
						pqrOut.lpbQrSquare[j][wSide-11+i] = 5;
					}
				}
			}


			// 位置合わせパターン設定
			for(i=0; i<7; i++) {
				for(j=0; j<7; j++) {
					// Each pair of nonzero coordinates from the type's bPut_IchiAwasePatt row is a
					// candidate centre. The pairs skipped are both coordinates 6, or 6 paired
					// either way with the row's last nonzero entry. With a row of 6, 22, 0…, only
					// the centre (22, 22) is placed, covering 20–24 on both axes.
					if(_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, j]!=0 &&
						_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, i] != 0) {
						if(!(_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, j] == 6 &&
							_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, i] == 6)) {
							if(!(j == 6 && _MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, i] == 6)) {
								if (j < 6 && 
									_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, j+1] == 0 &&
									_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, i] == 6) {
									continue;
								}
								if (!(i == 6 && _MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, j] == 6)) {
									if (!(i < 6 && 
										_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, j] == 6 &&
										_MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, i+1] == 0)) {
										// The block's top-left is the centre minus 2; pattern row
										// k goes to the second index and column n to the first.
										x = _MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, j] - 2;
										y = _MapData.Get_MapDataInstance().bPut_IchiAwasePatt[pqrOut.dwType - 1, i] - 2;
										for (int k = 0; k < 5; k++) {
											for (int n = 0; n < 5; n++) {
												pqrOut.lpbQrSquare[x+n][y+k] = _MapData.Get_MapDataInstance().bIchiawasePatt[k, n];
											}
										}

									}
								}
							}
						}
					}
				}
			}

			// 誤り訂正コードワードマッピング
			workX = wSide-1;
			workY = wSide-1;
			int dof = 1;
			hflg = 1;
			ushort count = 1;

			for(j=0; j<pqrOut.dwRsCode; j++) {
				for(bit=0; bit<8; bit++) {
					// The limit here is wDataSizeByte2[dwType-1]*8 bits with no subtraction,
					// checked before and after each write as in Model1.
					if(count > _MapData.Get_MapDataInstance().wDataSizeByte2[pqrOut.dwType - 1]*8) {
						break;
					}
					if((pqrOut.lpbRsCode[j] & _MapData.Get_MapDataInstance().bRsByte[bit]) != 0)
					{
						pqrOut.lpbQrSquare[workY][workX] = 1;
					}
					count++;
					if(count > _MapData.Get_MapDataInstance().wDataSizeByte2[pqrOut.dwType - 1]*8) {
						break;
					}

					// With dof set the walk moves toward lower workX; with dof clear, toward
					// higher. With hflg set it first tries workY-1 at the same workX. With hflg
					// clear it looks along workY+1, then workY, for the next free cell. When one
					// direction runs out, the walk drops one or two workY lines to the first free
					// cell found and flips dof.
					if (dof != 0) {
						if (hflg != 0) {

							if(pqrOut.lpbQrSquare[workY - 1][workX] == 0) {
								workY--;
								hflg = 0;
								continue;
							}else {
								if(workX > 0) {
									for(pdir=workX-1; pdir>=0; pdir--) {
										if(pqrOut.lpbQrSquare[workY][pdir] == 0) {
											workX = pdir;
											break;
										}
									}
									if (pdir < 0) {
										continue;
									}
								}else {
									dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
									return dwRet;
								}
							}

						}else {
							if(workX <= 0) {
								for(i=0; i< wSide; i++) {
									if(pqrOut.lpbQrSquare[workY - 1][i] == 0) {
										workY--;
										workX = i;
										hflg = 1;
										dof = 0;
										break;
									}else if(pqrOut.lpbQrSquare[workY - 2][i] == 0) {
										workY -= 2;
										workX = i;
										hflg = 0;
										dof = 0;
										break;
									}
								}
								if (i < wSide) {
									continue;
								}else {
									dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
									return dwRet;
								}
								
							}
							else
							{		
								// 左１個上
								for( pdir = (workX-1) ; pdir >= 0 ; pdir-- ){			
									if(pqrOut.lpbQrSquare[workY+1][pdir] == 0) {	
										workY++;
										workX = pdir;
										hflg = 1;
										break;
									}					
									else if(pqrOut.lpbQrSquare[workY][pdir] == 0) {	
										workX = pdir;
										break;
									}
								}
								if (pdir < 0) {
									// 左向きが存在しない場合、右向きに行って上に移動します。
									for(i=0; i < wSide; i++) {
										if(pqrOut.lpbQrSquare[workY - 1][i] == 0) {
											workY--;
											workX = i;
											hflg = 1;
											dof = 0;
											break;
										}else if(pqrOut.lpbQrSquare[workY - 2][i] == 0) {
											workY -= 2;
											workX = i;
											hflg = 0;
											dof = 0;
											if (workY == 5){
												// 縦のタイミングパターンは飛ばす
												hflg = 1;
											}
											break;
										}
									}
									if (i < wSide) {
										continue;
									}else {
										dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
										return dwRet;
									}
								}	
							}
						}

					}else {
						// dof ==0
						if (hflg != 0) {
							// 下向き
							if(pqrOut.lpbQrSquare[workY - 1][workX] == 0) {
								workY--;
								hflg = 0;
								continue;
							}else {
								if(workX < wSide - 1) {
									for(i=workX+1; i<wSide; i++) {
										if(pqrOut.lpbQrSquare[workY][i] == 0) {
											workX = i;
											break;
										}
									}
									continue;
								}else {
									dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
									return dwRet;
								}
							}
						}else {
							if (workX >= wSide - 1) {
								for(i=wSide-1; i >= 0; i--) {
									if(pqrOut.lpbQrSquare[workY - 1][i] == 0) {
										workY--;
										workX = i;
										hflg = 1;
										dof = 1;
										break;
									}else if(pqrOut.lpbQrSquare[workY - 2][i] == 0) {
										workY -= 2;
										workX = i;
										hflg = 0;
										dof = 1;
										break;
									}
								}
								if (i >= 0) {
									continue;
								}else {
									dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
									return dwRet;
								}
							}else {
								for(i=workX+1; i < wSide; i++) {
									if(pqrOut.lpbQrSquare[workY+1][i] == 0) {
										workY++;
										workX = i;
										hflg = 1;
										break;
									}else if(pqrOut.lpbQrSquare[workY][i] == 0){
										workX = i;
										break;
									}
								}
								if (i >= wSide) {
									for(i=wSide-1; i >= 0; i--) {
										if(pqrOut.lpbQrSquare[workY - 1][i] == 0) {
											workY--;
											workX = i;
											hflg = 1;
											dof = 1;
											break;
										}else if(pqrOut.lpbQrSquare[workY - 2][i] == 0) {
											workY -= 2;
											workX = i;
											hflg = 0;
											dof = 1;
											if (workY == 5) {
												// 縦のタイミングパターンは飛ばす
												hflg = 1;
											}
											break;
										}
									}
									if (i < 0) {
										dwRet = (uint)QR_ERROR.QR_ERR_MAPDATA_ERROR;
										return dwRet;
									}
								}
							}
						}
					}

				}
			}

			return dwRet;
		}

		internal UInt32 MapCodeWord(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut){
			int wSide, i, j;
			UInt32 dwRet = 0;

			wSide = (int)_Common.Get_CommonInstance().TypeToSide(pqrOut.dwType);

			// 機能検出１
			for(i=0; i<9; i++)
				for(j=0; j<9; j++)
					pqrOut.lpbQrSquare[j][i] = _MapData.Get_MapDataInstance().bKensyutsuPatt1[i, j];
			// 機能検出２
			for(i=0; i<9; i++)
				for(j=0; j<8; j++)
					pqrOut.lpbQrSquare[wSide-8+j][i] = _MapData.Get_MapDataInstance().bKensyutsuPatt2[i, j];
			// 機能検出３
			for(i=0; i<8; i++)
				for(j=0; j<9; j++)
					pqrOut.lpbQrSquare[j][wSide-8+i] = _MapData.Get_MapDataInstance().bKensyutsuPatt3[i, j];

			// タイミングパターン
			for(i=9; i<(wSide-8); i+=2 ){
				// Alternating 2 and 3 fill index 6 from 9 up to wSide-9 along both axes; for a
				// side of 21 that covers 9 through 12.
				pqrOut.lpbQrSquare[i][6] = 2;
				pqrOut.lpbQrSquare[i+1][6] = 3;
			}
			for(i=9; i<(wSide-8); i+=2 ){
				pqrOut.lpbQrSquare[6][i] = 2;
				pqrOut.lpbQrSquare[6][i+1] = 3;
			}
			switch(pqrIn.Model){
				case 2:
					// An error from the model mapper, such as 301 when free modules run out, is
					// passed on.
					dwRet = MapCodeWord_Model2(ref pqrIn, ref pqrOut); break;
				case 1:
					dwRet = MapCodeWord_Model1(ref pqrIn, ref pqrOut); break;
				// Any model other than 1 or 2 returns 1 after the fixed patterns are written, and
				// no data is mapped.
				default:
					dwRet = 1;break;
			}

			return dwRet;
		}

		/// <summary>
		/// Created once when the type loads; the private constructor keeps other types from making
		/// more.
		/// </summary>
		static MapData MapDataInstance = new MapData();
	}
}
